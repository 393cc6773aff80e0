// Stand-in for TerraVol: plain stand-in (outside code named only in an interface), empty types.
namespace TerraVol
{
    public class Block { }
    public struct Vector3i { }
}

public class Chunk { }
