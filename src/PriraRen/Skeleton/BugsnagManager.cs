using System.Collections;
using UnityEngine;

namespace PriraRen.Skeleton
{
    /// <summary>
    /// Boot step that finishes only after the release stage and app version are set, two frames
    /// after Init.
    /// </summary>
    public class BugsnagManager : AbstractBootInstance
    {
        public override void Init()
        {
            Bugsnag bugsnag = GetComponent<Bugsnag>();
            if (bugsnag != null)
            {
                // Only applied when a Bugsnag component sits on the same object; without one the
                // key is never set.
                bugsnag.BugsnagApiKey = "YOUR_BUGSNAG_API_KEY";
            }

            gameObject.SetActive(true);
            // The coroutine needs the object active, so SetActive must come before StartCoroutine.
            StartCoroutine(WaitForInitCall());
        }

        IEnumerator WaitForInitCall()
        {
            // Wait for 2 frames to ensure Bugsnag has completed setup
            yield return false;
            yield return false;

            //
            // ENVIRONMENT
            //

            // Set the release stage to either 'production', 'development', or 'staging'.
            // Production is the normal default value for release builds so you wouldn't usually need
            // to change this, but it should be made clear that it is set in the script.
            Bugsnag.ReleaseStage = "production";

            // Set the version of the game which is must used to track deploys
            Bugsnag.AppVersion = Application.version;

            IsBootFinished = true;
        }
    }
}
