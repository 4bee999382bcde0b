/*
 * Runs a fixed set of login handlers when login completes. On Start, the component has three
 * controllers register their OnLogin methods with the static PromiseManager list. OnLoginCompleted
 * then has PromiseManager call every registered handler in the order it was registered. Each
 * handler logs, resolves its own promise right away and returns it.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

namespace coba.promise
{
    public class CobaPromise : MonoBehaviour
    {
        /// <summary>
        /// Each controller is created with the component, but it only registers when Start calls
        /// its OnEnable.
        /// </summary>
        private Controller_A ctrl_a = new Controller_A();
        private Controller_B ctrl_b = new Controller_B();
        private Controller_C ctrl_c = new Controller_C();

        private void Start()
        {
            ctrl_a.OnEnable();
            ctrl_b.OnEnable();
            ctrl_c.OnEnable();
        }


        /// <summary>
        /// The value argument is not read; any call starts the whole sequence.
        /// </summary>
        public void OnLoginCompleted(string value)
        {
            PromiseManager.ExecutePromiseSequence();
        }
    }

    public class PromiseManager
    {
        /// <summary>
        /// The list is static, so registrations are shared by every CobaPromise instance and
        /// persist between calls; Subscribe appends without checking for duplicates.
        /// </summary>
        static List<delegatePromise> subscribedPromise = new List<delegatePromise>();

        public static void Subscribe(delegatePromise promiseMethod)
        {
            subscribedPromise.Add(promiseMethod);
        }

        public static void ExecutePromiseSequence()
        {
            // Each delegate is first wrapped into a Func array of the same length, and then the
            // array is run in a second pass.
            var sequence = new System.Func<IPromise>[subscribedPromise.Count];

            int i = 0;
            foreach (delegatePromise promise in subscribedPromise)
            {
                sequence[i] = () =>
                {
                    return promise();
                };

                i++;
            }

            // Each call runs synchronously in list order, and the returned promise is not chained
            // or inspected, so a later handler does not wait for an earlier one.
            foreach (System.Func<IPromise> work in sequence)
            {
                work()
                ;
            }
        }
    }

    public class Controller_A
    {
        public void OnEnable()
        {
            PromiseManager.Subscribe(new delegatePromise(OnLogin));
        }

        IPromise OnLogin()
        {
            // The promise is resolved before it is returned, so anything attached to it later runs
            // at once.
            var promise = new RSG.Promise();
            Debug.Log("Controller A Do Something On Login: ");
            promise.Resolve();
            Debug.Log("On Controller A Promise Resolved");
            return promise;
        }
    }

    public class Controller_B
    {
        public void OnEnable()
        {
            PromiseManager.Subscribe(new delegatePromise(OnLogin));
        }

        IPromise OnLogin()
        {
            var promise = new RSG.Promise();
            Debug.Log("Controller B Do Something On Login: ");
            promise.Resolve();
            Debug.Log("On Controller B Promise Resolved");
            return promise;
        }
    }

    public class Controller_C
    {
        public void OnEnable()
        {
            PromiseManager.Subscribe(new delegatePromise(OnLogin));
        }

        IPromise OnLogin()
        {
            var promise = new RSG.Promise();
            Debug.Log("Controller C Do Something On Login: ");
            promise.Resolve();
            Debug.Log("On Controller C Promise Resolved");
            return promise;
        }
    }
}
