/*
 * Recursively walks every control under a configuration page view and switches Enabled only on
 * controls whose direct parent is a TitledGroup, skipping labels and that group's Group control.
 */
using System.Windows.Forms;
using Vector.Common.Forms;

internal class ConfigPageHelper
{
    public static void EnableControls(ConfigurationPageView view, bool enable)
    {
        foreach (Control c in view.Controls)
        {
            EnableControl(c, enable);
        }
    }

    private static void EnableControl(Control ctrl, bool enable)
    {
        if (ctrl.Parent is TitledGroup && ((ctrl.Parent as TitledGroup).Group != ctrl) && !(ctrl is Label))
        {
            ctrl.Enabled = enable;
        }

        foreach (Control c in ctrl.Controls)
        {
            EnableControl(c, enable);
        }
    }
}
