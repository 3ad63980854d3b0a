using IxvoVia.Adverts.Abstract;
using IxvoVia.Adverts.Provider;
using PriraRen.Skeleton;

namespace IxvoVia.Adverts
{
    /// <summary>
    /// Boot step that creates and inits the advert provider, and holds the advert settings the
    /// provider reads when it requests or shows an advert.
    /// </summary>
    public class AdvertManager : AbstractBootInstance
    {
        public static AdvertManager Instance { get; private set; }

        public bool m_offerWallAutoClosed = true;
        public bool m_userNotifiedOnVideoComplete = true;
        public bool m_bannerPlacedAtBottom = true;

        public bool IsOfferWallAutoClosed { get { return m_offerWallAutoClosed; } }
        public bool IsUserNotifiedOnVideoComplete { get { return m_userNotifiedOnVideoComplete; } }
        public bool IsBannerPlacedAtBottom { get { return m_bannerPlacedAtBottom; } }

        internal AbstractAdvertProvider Provider { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public override void Init()
        {
            Provider = gameObject.AddComponent<FyberAdvertProvider>();
            Provider.Init();
            IsBootFinished = true;
        }
    }
}
