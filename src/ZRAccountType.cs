/// <summary>
/// Two account kinds, Base and VIP, with Base as zero.
/// </summary>
public enum ZRAccountType { Base, VIP }
