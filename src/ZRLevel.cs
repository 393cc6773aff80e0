/*
 * An empty [Serializable] class whose instances carry no data at all.
 */
using System;

[Serializable]
public class ZRLevel
{
}
