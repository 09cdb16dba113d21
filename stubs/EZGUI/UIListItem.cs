// Stand-in for the EZ GUI plugin's UIListItem, an item of a UIScrollList.
public class UIListItem : UIButton
{
	public object Data;
}
