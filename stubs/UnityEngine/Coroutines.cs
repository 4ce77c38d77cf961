// Stand-ins for the engine's yield instructions and WWW. WWW makes a real HTTP GET through HttpClient, which
// follows the usual proxy setting (http_proxy); a frame that waits on it waits for the answer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WWW
    {
        /// <summary>How long a frame waits at most for the answer, in real seconds.</summary>
        public static TimeSpan WaitLimit = TimeSpan.FromSeconds(10);

        readonly Task<string> request;
        string failure;

        public WWW(string url)
        {
            request = Get(url);
        }

        static async Task<string> Get(string url)
        {
            using (HttpClient client = new HttpClient { Timeout = WaitLimit })
            using (HttpResponseMessage response = await client.GetAsync(url))
            {
                return response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        /// <summary>Null when the answer was a 2xx status.</summary>
        public string error
        {
            get
            {
                Finish();
                return failure;
            }
        }

        /// <summary>Waits for the answer; true when it is there.</summary>
        internal bool Finish()
        {
            try
            {
                if (!request.Wait(WaitLimit))
                {
                    failure = "timed out";
                }
                else
                {
                    failure = request.Result;
                }
            }
            catch (AggregateException e)
            {
                failure = e.InnerException.Message;
            }
            return true;
        }
    }
}
