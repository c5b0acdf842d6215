using System;
using SdkStandIn;
using UnityEngine;

namespace SDK
{
    /// <summary>Google Play billing, sign-in and cloud save, and the store page, as the game calls them.</summary>
    public class GoogleBillingSDK
    {
        /// <summary>Raised with the sku when a subscription is paid.</summary>
        public event Action<string> OnSubscriptionComplete;

        public void InitializeSDK()
        {
            Debug.Log("SDK: billing ready");
        }

        /// <summary>Buys an item; paid calls back, a cancelled purchase logs and calls cancelled back, if given.</summary>
        public void Buy(string sku, Action paid, Action cancelled = null)
        {
            Billing.Purchase(sku, false, () => SDKCallbacks.Later(() =>
            {
                if (paid != null)
                {
                    paid();
                }
            }), () =>
            {
                Debug.Log("SDK: purchase cancelled: " + sku);
                if (cancelled != null)
                {
                    SDKCallbacks.Later(cancelled);
                }
            });
        }

        public void Subscription(string sku)
        {
            Billing.Purchase(sku, true, () => SDKCallbacks.Later(() =>
            {
                if (OnSubscriptionComplete != null)
                {
                    OnSubscriptionComplete(sku);
                }
            }), () => Debug.Log("SDK: subscription cancelled: " + sku));
        }

        public bool QuerySubscription(string sku)
        {
            return Billing.HasSubscription(sku);
        }

        /// <summary>Signs in the local player, then hands the cloud snapshot to CloudSaveService.GetData.</summary>
        public void Login()
        {
            SDKCallbacks.Later(() =>
            {
                PlayGames.SignIn();
                Debug.Log("SDK: signed in " + PlayGames.PlayerId);
                CloudSaveService.Instance.GetData(PlayGames.LoadSnapshot(Application.persistentDataPath));
            });
        }

        public void Save(string data)
        {
            if (!PlayGames.SignedIn)
            {
                Debug.Log("SDK: cloud save refused, not signed in");
                return;
            }
            PlayGames.SaveSnapshot(Application.persistentDataPath, data);
            Debug.Log("SDK: cloud snapshot saved");
        }

        public void Download()
        {
            if (!PlayGames.SignedIn)
            {
                Debug.Log("SDK: cloud load refused, not signed in");
                return;
            }
            SDKCallbacks.Later(() => CloudSaveService.Instance.GetData(PlayGames.LoadSnapshot(Application.persistentDataPath)));
        }

        public void OpenAPPMarket()
        {
            PlayStore.OpenAppPage();
            Debug.Log("SDK: open the app's store page");
        }

        public void OpenEmail()
        {
            PlayStore.ComposeEmail();
            Debug.Log("SDK: compose email");
        }

        /// <summary>Whether the screen has an iPhone notch: never on this Android device.</summary>
        public bool IsIosBang()
        {
            return false;
        }
    }
}
