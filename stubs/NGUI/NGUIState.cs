// Stand-in for NGUI's static state: what EngineHost.Reset clears between runs (current objects, events, localization).
internal static class NGUIState
{
    internal static void Reset()
    {
        UIButton.current = null;
        UIToggle.current = null;
        UIToggle.list.Clear();
        UIProgressBar.current = null;
        UIInput.current = null;
        UIPopupList.current = null;
        UITweener.current = null;
        UICamera.ResetState();
        UIPanel.list.Clear();
        UIRoot.list.Clear();
        Localization.Reset();
        NGUITools.soundVolume = 1f;
    }
}
