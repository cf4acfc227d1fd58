// Stand-in for DevExpress.Data (the DevExpress common library the WinForms and WPF suites share): the three-state boolean.
namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}
