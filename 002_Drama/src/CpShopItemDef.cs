public enum CpShopItemDef
{
    /// <summary>
    /// CP = 0 through OMAKE = 3, in declaration order.
    /// </summary>
    CP,             //CP
    ITEM_PACK,      //アイテム
    OFFER,          //スタートパック
    OMAKE,          //おまけ
}
