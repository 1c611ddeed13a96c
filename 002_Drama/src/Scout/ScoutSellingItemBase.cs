/*
 * Shared base for sellable scout items: derived classes set PurchaseCategory and implement
 * GetPurchaseRequest, while price, count, resource, group and crew data stay publicly settable.
 */
namespace Scout
{
    public abstract class ScoutSellingItemBase : IScoutItem
    {
        protected ScoutSellingItemBase() { }

        public PurchaceCategory PurchaseCategory { get; protected set; }

        public SvUserCrewData UserCrewData { get; set; }

        public int Price { get; set; }

        public int Num { get; set; }

        public ReqResource Resource { get; set; }

        public int GroupId { get; set; }

        public abstract ServerWebRequestFunctions GetPurchaseRequest();
    }
}
