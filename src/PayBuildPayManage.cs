using System;
using Store;

namespace PayBuild
{
    /// <summary>
    /// The bridge to the billing store: Pay asks the store for the pay code, and the store's answer
    /// ("Success" when paid) arrives at CallBack, which hands it to that purchase's result.
    /// </summary>
    public class PayBuildPayManage : MonoSingletonBase<PayBuildPayManage>
    {
        private Action<string> payResult;

        public override void Init()
        {
        }

        public void Pay(int payCode, Action<string> result)
        {
            payResult = result;
            BillingStore.Buy(payCode, gameObject.name, "CallBack");
        }

        /// <summary>
        /// Called by the store, by this object's name, as a native store calls back.
        /// </summary>
        public void CallBack(string result)
        {
            Action<string> callBack = payResult;
            payResult = null;
            if (callBack != null)
            {
                callBack(result);
            }
        }
    }
}
