using System.Windows.Forms;

namespace Velrotor
{
  public partial class FormMain : Form
  {
  }
}
