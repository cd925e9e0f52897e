// Stand-in for the DevExpress namespaces that the project's code only names (DevExpress WinForms suite): the
// scheduler types are held in fields of a task dialog and never used; the others appear in using-lines only.
namespace DevExpress.XtraTab { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTabbedMdi { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting { internal static class NamespaceMarker { } }
namespace DevExpress.XtraReports.UserDesigner { internal static class NamespaceMarker { } }

namespace DevExpress.XtraScheduler
{
    public class SchedulerControl : System.Windows.Forms.Control { }
}

namespace DevExpress.XtraScheduler.UI
{
    public class AppointmentFormController { }
}
