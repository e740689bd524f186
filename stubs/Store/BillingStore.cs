// Stand-in for the platform's native billing store (not here): nothing is ever charged, so every purchase is answered unpaid ("Fail") unless a test's own call sets the answer.
using UnityEngine;

namespace Store
{
    public static class BillingStore
    {
        const string Unpaid = "Fail";

        static string answer = Unpaid;

        static BillingStore()
        {
            EngineLoop.Resetting += () => answer = Unpaid;
        }

        /// <summary>
        /// For tests only: the answer every later purchase gets, until EngineLoop.Reset restores
        /// "Fail". Nothing in the game or the host calls this.
        /// </summary>
        public static void SetAnswerForTest(string result)
        {
            answer = result;
        }

        /// <summary>
        /// Answers during the next frame by calling callbackMethodName on the object named
        /// gameObjName with the answer, as a native store sends its result back.
        /// </summary>
        public static void Buy(int payCode, string gameObjName, string callbackMethodName)
        {
            string result = answer;
            EngineLoop.Post(() =>
            {
                GameObject receiver = GameObject.Find(gameObjName);
                if (receiver != null)
                {
                    receiver.SendMessage(callbackMethodName, result);
                }
            });
        }
    }
}
