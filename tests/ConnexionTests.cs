using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Velrotor.Tests
{
  // Connexion au stand-in du boîtier : supervision, états, réglages, jauge du log, contrôle de connexion.
  public class ConnexionTests
  {
    [Fact]
    public void Connexion_AfficheLesMesuresQuiSuiventLeBoitier()
    {
      using (new Box())
        Ui.Run(() =>
        {
          FormMain form = Ui.Connect();
          var ambiance = Ui.Get<Label>(form, "mAmbiance");
          Assert.True(Ui.Until(() => ambiance.Text != ""));
          // premier relevé du fichier du boîtier
          Assert.Equal("8.00", ambiance.Text);
          Assert.Equal("1013.2", Ui.Get<Label>(form, "mPression").Text);
          Assert.Equal("0", Ui.Get<Label>(form, "textTemps").Text);
          // relevé suivant : valeurs et écarts changent
          Assert.True(Ui.Until(() => ambiance.Text == "7.85"));
          Assert.Equal("-0.15", Ui.Get<Label>(form, "tAmbiance").Text);
          Assert.Equal("120", Ui.Get<Label>(form, "textTemps").Text);

          var connexion = Ui.Get<Button>(form, "btnConnexion");
          // Clicking while connected disconnects: the button goes back to Connexion and the
          // supervision timer must no longer run.
          connexion.PerformClick();
          Assert.Equal("Connexion", connexion.Text);
          Assert.False(Ui.Get<Timer>(form, "timerSupervision").Enabled);
        });
    }

    [Fact]
    public void Connexion_AfficheLesEtatsSelonLesOptionsDuBoitier()
    {
      using (new Box())
        Ui.Run(() =>
        {
          FormMain form = Ui.Connect();
          var modeVentilation = Ui.Get<Button>(form, "btnModeVentilation");
          Assert.True(Ui.Until(() => modeVentilation.Text != ""));
          Assert.Equal(Color.OliveDrab, modeVentilation.BackColor);
          Assert.Equal("auto", modeVentilation.Text);
          Assert.False(Ui.Get<Button>(form, "btnEtatVentilation").Enabled);
          Assert.Equal("manuel", Ui.Get<Button>(form, "btnModeChauffageSecondaire").Text);
          Assert.True(Ui.Get<Button>(form, "btnEtatChauffageSecondaire").Enabled);
          // le chauffage correcteur n'est pas utilisé par le boîtier
          Assert.Equal("INACTIF", Ui.Get<Button>(form, "btnModeChauffageCorrecteur").Text);
          Assert.Equal("ON", Ui.Get<Button>(form, "btnEtatVentilation").Text);
          Assert.Equal(Color.LawnGreen, Ui.Get<Button>(form, "btnEtatVentilation").BackColor);
          Assert.Equal("OFF", Ui.Get<Button>(form, "btnEtatChauffageCorrecteur").Text);
        });
    }

    [Fact]
    public void OngletReglages_AfficheLesReglagesDuBoitier()
    {
      using (new Box())
        Ui.Run(() =>
        {
          FormMain form = Ui.Connect();
          var adresse = Ui.Get<TextBox>(form, "textBoxAdresseAmbiance");
          // The box is cleared first, so a non-empty text afterwards can only come from the
          // settings read when the tab is selected.
          adresse.Text = "";
          Ui.Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
          Assert.True(Ui.Until(() => adresse.Text != ""));
          Assert.Equal("28-00000a1b2c01", adresse.Text);
          // Expected values from the setup string: calibrationAraignee 0.0, useChauffageCorrecteur
          // false, luminositeLed 40, seuilChauffageSecondaire 3. The control name is used exactly
          // as the form declares it.
          Assert.Equal("0.0", Ui.Get<TextBox>(form, "textBoxCalubrationAraignee").Text);
          Assert.False(Ui.Get<CheckBox>(form, "checkBoxChauffageCorrecteur").Checked);
          Assert.Equal(40, Ui.Get<TrackBar>(form, "sliderLed").Value);
          Assert.Equal("3", Ui.Get<TextBox>(form, "txtSliderChauffage").Text);
          Assert.Equal("manuel", Ui.Get<ComboBox>(form, "comboBoxModeChauffageSecondaire").Text);
          Assert.True(Ui.Get<Button>(form, "btnSendSetup").Enabled);
        });
    }

    [Fact]
    public void OngletReglages_SansConnexion_LeDit()
    {
      Ui.Run(() =>
      {
        var form = new FormMain();
        form.Show();
        string caption = null;
        // The handler is registered before the tab change because the caption is asserted right
        // after it, so the message must appear during that change.
        Ui.OnDialog(dialog => { caption = dialog.Text; dialog.Close(); });
        Ui.Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
        Assert.Equal("Information Sysaria", caption);
        // With no port open, the button that asks the box for its current settings stays disabled.
        Assert.False(Ui.Get<Button>(form, "btnParametresActuels").Enabled);
      });
    }

    [Fact]
    public void OngletReglages_BoitierDebranche_Deconnecte()
    {
      using (var box = new Box())
        Ui.Run(() =>
        {
          FormMain form = Ui.Connect();
          // The box ends while the form still believes it is connected, so the settings read that
          // selecting the tab triggers fails and the form falls back to Connexion.
          box.Dispose();
          string caption = null;
          Ui.OnDialog(dialog => { caption = dialog.Text; dialog.Close(); });
          Ui.Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
          Assert.True(Ui.Until(() => caption != null));
          Assert.Equal("Connexion", Ui.Get<Button>(form, "btnConnexion").Text);
        });
    }

    [Fact]
    public void JaugeDuLog_AfficheLePourcentageDuBoitier()
    {
      using (new Box())
        Ui.Run(() =>
        {
          FormMain form = Ui.Connect();
          var label = Ui.Get<Label>(form, "labelLogSize");
          Assert.True(Ui.Until(() => label.Text != ""));
          // 24 lignes sur 720
          Assert.Equal("3 %", label.Text);
          Assert.Equal(3, Ui.Get<ProgressBar>(form, "progressBarLog").Value);
        });
    }

    [Fact]
    public void ControleDeConnexion_DeconnecteQuandLeBoitierSeTait_PuisReconnecte()
    {
      using (var box = new Box())
        Ui.Run(() =>
        {
          FormMain form = Ui.Connect();
          var connexion = Ui.Get<Button>(form, "btnConnexion");
          Assert.Equal("Déconnexion", connexion.Text);
          // seul le contrôle de connexion tourne encore
          Ui.Get<Timer>(form, "timerSupervision").Stop();
          Ui.Get<Timer>(form, "timerUiGraphiques").Stop();
          // With supervision and chart timers stopped, nothing else talks to the box, so the
          // disconnect awaited next can only come from the connection check.
          box.Suspend();
          bool closed = false;
          Ui.OnDialog(dialog => { dialog.Close(); closed = true; });
          Assert.True(Ui.Until(() => closed, 15000));
          Assert.Equal("Connexion", connexion.Text);
          Assert.False(Ui.Get<Timer>(form, "timerConnected").Enabled);
          // le boîtier revient : Reconnect rouvre le port choisi
          box.Resume();
          Assert.True(Ui.Until(() => connexion.Text == "Déconnexion"));
          // The test disconnects again before the box is disposed at the end of the using block.
          connexion.PerformClick();
        });
    }

    [Fact]
    public void ControleDeConnexion_DeconnecteQuandLeBoitierEstDebranche()
    {
      using (var box = new Box())
        Ui.Run(() =>
        {
          FormMain form = Ui.Connect();
          Ui.Get<Timer>(form, "timerSupervision").Stop();
          Ui.Get<Timer>(form, "timerUiGraphiques").Stop();
          // le port reste ouvert mais l'écriture échoue
          box.Dispose();
          string caption = null;
          Ui.OnDialog(dialog => { caption = dialog.Text; dialog.Close(); });
          var connexion = Ui.Get<Button>(form, "btnConnexion");
          Assert.True(Ui.Until(() => connexion.Text == "Connexion", 15000));
          Assert.Equal("Information Sysaria", caption);
          // Reconnect retente le port 5 s après : il a disparu, la connexion reste fermée
          object port = Ui.Get<object>(form, "_serialPort");
          // The field is compared by reference: a new object there shows that a reconnection
          // attempt was made, even though the button stays on Connexion.
          Assert.True(Ui.Until(() => Ui.Get<object>(form, "_serialPort") != port));
          Assert.Equal("Connexion", connexion.Text);
        });
    }
  }
}
