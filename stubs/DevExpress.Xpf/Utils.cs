// Stand-in for DevExpress.Utils (DevExpress common library): the three-state boolean.
namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}
