/*
 * A large bear popup that sets itself up at injection with a slower reading-time divider. It
 * closes once any key is pressed or the base delay has elapsed, playing the GoAway animation for
 * 0.7 seconds before the base close.
 */
using System.Collections;
using Installers;
using Utils.Timer;
using Zenject;

namespace UI.UIElements.Popup
{
    public class BigBearPopup : BearPopUp
    {
        /// <summary>
        /// Twelve characters add one second to the display time.
        /// </summary>
        private const float TIMER_DIVIDER = 12f;

        [Inject]
        private void Construct(string contentTxt, BearType bearType, ProjectInstaller.Settings settings, PromiseWaiter promiseWaiter)
        {
            Initialize(contentTxt, bearType, TIMER_DIVIDER);
        }

        public void Start()
        {
            waiterPromise = promiseWaiter.WaitUntil(() => UnityEngine.Input.anyKeyDown || delayed)
                .Then(()=> StartCoroutine(HidePopUp()))
                .Catch(UnityEngine.Debug.LogException);
        }

        private IEnumerator HidePopUp()
        {
            GetComponent<UnityEngine.Animator>().SetTrigger("GoAway");
            yield return new UnityEngine.WaitForSeconds(.7f);

            base.HidePopUp();
        }

        public class Factory : PlaceholderFactory<string, BearType, BigBearPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
