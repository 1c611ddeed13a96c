//貨物船売却価格データ			
public class SvUnitSellingData
{
	/// <summary>
	/// Sale prices; the id holds both a hero id and a crew id.
	/// </summary>
	public	int	id;					//貨物船IDと船員IDが入っている
	public	int	hero_price;			//貨物船売却価格
	public	int	crew_price;			//船員売却価格
};
