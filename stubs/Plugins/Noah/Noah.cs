// Stand-in for the Noah ads/rewards SDK's Unity class (NoahUnity.Noah): there is no Noah service here, so
// calls are logged, banners are not shown and no Noah ID is ever issued (GetNoahID answers null).
using UnityEngine;

namespace NoahUnity
{
    public class Noah
    {
        public enum BannerSize { BANNER_300_100 }
        public enum BannerEffect { Type1 }

        static readonly Noah s_instance = new Noah();

        public static Noah Instance { get { return s_instance; } }

        public void SetGUID(string guid) { Debug.Log("Noah.SetGUID " + guid); }

        public string GetNoahID() { return null; }

        public void ShowBannerView(BannerSize size, int x, int y) { Debug.Log("Noah.ShowBannerView " + size + " " + x + "," + y); }

        public void SetBannerEffect(BannerEffect effect) { Debug.Log("Noah.SetBannerEffect " + effect); }

        public void CloseBanner() { Debug.Log("Noah.CloseBanner"); }
    }
}
