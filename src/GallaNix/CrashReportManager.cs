/*
 * Forwards Unity crash reports to the console as eCrash track events over NetworksManager, logging
 * each one first. TrackAllCrashReports sends every stored report, one per frame, while
 * TrackLastCrashReport sends only the most recent. Both remove what they send from Unity's report
 * store.
 */
using Valdemex.Util;
using UnityEngine;
using UNO;

namespace GallaNix
{
    public class CrashReportManager : SimpleSingleton<CrashReportManager> {

        protected override void OnAwake()
        {
            base.OnAwake();
            ClassNameTag = "CrashReportManager";
            RootScript.Instance.Register(ClassNameTag, this);
        }

        public void TrackAllCrashReports()
        {
            // The reports are copied before RemoveAll clears the store, so the coroutine walks a
            // fixed snapshot.
            System.Collections.Generic.List<CrashReport> reportList = new System.Collections.Generic.List<CrashReport>(CrashReport.reports);
            CrashReport.RemoveAll();
            StartCoroutine(trackAllCrashReportsImp(reportList));
        }

        private System.Collections.IEnumerator trackAllCrashReportsImp(System.Collections.Generic.List<CrashReport> _reportList)
        {
            foreach (CrashReport r in _reportList)
            {
                // The 1 and 2 prefixes in these log lines tell the bulk path apart from the
                // last-report path.
                UnityEngine.Debug.LogError("1 (crash time:" + r.time + "|crash text:" + r.text + ")");
                UnityEngine.Debug.LogError("1 (crash)" + r.ToString());

                System.Collections.Generic.Dictionary<string, string> attributes = new System.Collections.Generic.Dictionary<string, string>();
                // Each event carries one attribute, keyed by the report time as text, with the
                // full report string as its value.
                attributes.Add(r.time.ToString(), r.ToString());
                PL_MessageTrackEvent msg = new PL_MessageTrackEvent(PL_MessageTrackEvent.eTrackEventName.eCrash, attributes);
                NetworksManager.Instance.SendData((ushort)PL_MessageId.ePLTrackEvent, msg);  

                // Waiting for the end of frame spreads the sends out, one report per frame.
                yield return new WaitForEndOfFrame();
            }
        }

        public void TrackLastCrashReport()
        {
            CrashReport lastCrashReport = CrashReport.lastReport;

            // With no stored report, nothing is logged or sent.
            if(lastCrashReport != null)
            {
                UnityEngine.Debug.LogError("2 (crash time:" + lastCrashReport.time + "|crash text:" + lastCrashReport.text + ")");
                UnityEngine.Debug.LogError("2 (crash)" + lastCrashReport.ToString());

                System.Collections.Generic.Dictionary<string, string> attributes = new System.Collections.Generic.Dictionary<string, string>();
                attributes.Add(lastCrashReport.time.ToString(), lastCrashReport.ToString());
                PL_MessageTrackEvent msg = new PL_MessageTrackEvent(PL_MessageTrackEvent.eTrackEventName.eCrash, attributes);
                NetworksManager.Instance.SendData((ushort)PL_MessageId.ePLTrackEvent, msg);

                lastCrashReport.Remove();
            }
        }
    }
}
