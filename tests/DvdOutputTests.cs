/*
 * Checks the DVD output hotkey items against the toggle target of the first adapter, looked up
 * again on every read. The state item is run twice on the UI thread and must flip Active each
 * time. The stream item must flip StreamToggled while the output is active. While it is inactive,
 * a warning titled "DVD output" must appear, and the flag must stay as it was.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Features;
using Xunit;

public class DvdOutputTests
{
    static DvdOutputTests() { Ui.Init(); }

    private static ToggleTarget State
    {
        get { return ToggleTargetFactory.GetDVDMaxState(PowerDeskCompatibleAdapter.All[0]); }
    }

    [Fact]
    public void ToggleStateItemFlipsTheDvdOutput()
    {
        Ui.OnUiThread(() =>
        {
            State.Active = false;
            HotkeysTests.Item("DVDMax", "ToggleState").Activate();
            Assert.True(State.Active);
            HotkeysTests.Item("DVDMax", "ToggleState").Activate();
            Assert.False(State.Active);
        });
    }

    [Fact]
    public void ToggleStreamItemTogglesTheStreamAndWarnsWhenTheCardRefuses()
    {
        State.Active = true;
        bool toggled = State.StreamToggled;
        Ui.OnUiThread(HotkeysTests.Item("DVDMax", "ToggleStream").Activate);
        Assert.NotEqual(toggled, State.StreamToggled);

        State.Active = false;
        // The item runs on its own thread so the test can find and close the warning while the
        // item is still running.
        Thread activation = Ui.RunOnUiThread(HotkeysTests.Item("DVDMax", "ToggleStream").Activate);
        Form warning = Ui.WaitForForm<Form>(f => f.Text == "DVD output");
        warning.Invoke(new MethodInvoker(warning.Close));
        Assert.True(activation.Join(10000));
        // The refused toggle leaves the flag as the first toggle set it, which still differs from
        // the starting value.
        Assert.NotEqual(toggled, State.StreamToggled);
    }
}
