/*
 * Checks that a freshly opened FormMain lists the pseudo-terminal created by Box among its serial
 * ports and shows its three tabs in order.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Velrotor.Tests
{
  public class FormMainTests
  {
    [Fact]
    public void Ouverture_ListeLesPortsSeriePresents()
    {
      // Box starts first so the port link exists when the form fills its list.
      using (new Box())
        Ui.Run(() =>
        {
          var form = new FormMain();
          form.Show();
          Assert.Contains(Box.Port, Ui.Get<ComboBox>(form, "cmbSerialPorts").Items.Cast<string>());
          Assert.Equal(new[] { "Supervision", "Réglages", "Graphiques" }, Ui.Get<TabControl>(form, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text));
        });
    }
  }
}
