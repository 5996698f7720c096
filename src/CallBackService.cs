/// <summary>
/// Wraps a parameterless event: DoInvoke raises it only when it has subscribers, Available reports
/// whether any exist, and Destroy drops every subscriber so later DoInvoke calls do nothing.
/// </summary>
public class CallBackService
{
    public delegate void CallBackHandlelr();
    public event CallBackHandlelr onCallBack;
    public int StackingNumber = 0;
    public int PunishCardsCount = 0;

    public CallBackService()
    {
    }

    public void DoInvoke()
    {
        if (onCallBack != null)
			onCallBack();

        AssertIsNull();
    }
    public bool Available()
    {
        if (onCallBack != null)
            return true;

        return false;
    }
    public void Destroy()
    {
        if (onCallBack != null)
            onCallBack = null;
    }

    public void AssertIsNull()
    {
    }
}
