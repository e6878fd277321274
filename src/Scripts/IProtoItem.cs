namespace Ixlaria
{
// Kinds of proto data: an item, and an item sold in the market.
public interface IProtoItem {
}

public interface IProtoMarketItem {
}
}
