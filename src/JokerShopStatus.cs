public enum JokerShopStatus
{
    Uninitialized, // Initial state, no jokers in cache
    ShopReady, // Shop has jokers and is showing them
    ShopRefreshing, // Shop is refreshing, showing animations
}
