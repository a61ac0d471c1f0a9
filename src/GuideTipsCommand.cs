/*
 * Guide step that opens the tips panel with text looked up in the language table by the first
 * parameter, plus an optional offset. OnFinish closes the panel.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class GuideTipsCommand : AbstractGuideCommand
    {
        private string m_TipsKey;
        private bool m_FinishStep;
        private Vector3 m_Offset;

        public GuideTipsCommand()
        {
           
        }

        public override void SetParam(object[] pv)
        {
            if (pv.Length == 0)
            {
                Ixberex.Log.w("PlayAudioCommand Init With Invalid Param.");
                return;
            }

            m_TipsKey = (string)pv[0];
            if (pv.Length > 1)
            {
                // The offset is parsed from a '|'-separated string. Without a second parameter it
                // stays Vector3.zero.
                m_Offset = Ixberex.Helper.String2Vector3((string)pv[1], '|');
            }
        }

        protected override void OnStart()
        {
            TMonoSingleton<Ixberex.UIMgr>.S.OpenTopPanel(UIID.GuideTipsPanel, null, TDLanguageTable.Get(m_TipsKey), m_Offset);
        }

        protected override void OnFinish(bool forceClean)
        {
            TMonoSingleton<Ixberex.UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.GuideTipsPanel);
        }
    }
}
