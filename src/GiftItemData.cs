/// <summary>
/// One entry of gift_list (GiftItemListResult), filled by JsonFx from the keys of the same name.
/// gift_no is the number setGiftItemLog sends back.
/// </summary>
public class GiftItemData
{
	public int gift_no = 0;
	public int item_id = 0;
	public int item_count = 0;
}
