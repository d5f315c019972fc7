/*
 * Main window that connects to the unit over a serial port, starts the polling timers, and hands
 * CSV transfers and graph loading to other methods. Connect opens the port and only then switches
 * the UI to its connected state. The connection button toggles between connecting and closing the
 * port. The CSV and load buttons are disabled before a transfer starts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RJCP.IO.Ports;
using Serilog;

namespace Velrotor
{
  public partial class FormMain : Form
  {
    private SerialPortStream _serialPort;
    private dynamic dataSetup;
    private DataTable dataTable = CreateTable();
    private string activeCsvFile;
    private int connectedTry;

    public FormMain()
    {
      InitializeComponent();
      // Fills the port list once, at construction.
      cmbSerialPorts.Items.AddRange(SerialPortStream.GetPortNames());
    }

    /// <summary>
    /// Ouvre le port du boîtier et lance la supervision
    /// </summary>
    private void Connect(string portName)
    {
      Log.Information("Connexion au port " + portName);
      // Runs at 115200 baud, and reads wait at most 1000 ms before timing out.
      _serialPort = new SerialPortStream(portName, 115200);
      _serialPort.ReadTimeout = 1000;
      try
      {
        _serialPort.Open();
      }
      catch
      {
        // port occupé ou absent : le port créé est libéré (bouton et Reconnect)
        _serialPort.Dispose();
        throw;
      }

      // Reached only after Open succeeds, so a failed connection leaves the button and port list
      // unchanged.
      btnConnexion.Text = "Déconnexion";
      btnConnexion.BackColor = Color.OliveDrab;
      cmbSerialPorts.Enabled = false;
      btnCsv.Enabled = true;
      btnLogCsv.Enabled = true;

      timerSupervision.Start();
      timerConnected.Start();
      timerUiGraphiques.Start();
      // les réglages disent quelles options le boîtier utilise (boutons de mode) ;
      // sans réponse, Disconnect arrête les timers
      SetUiReglages();
    }

    private void BtnConnexion_Click(object sender, EventArgs e)
    {
      // An open port means this click disconnects: it closes the port, stops all three timers and
      // restores the disconnected UI.
      if (_serialPort != null && _serialPort.IsOpen)
      {
        Log.Information("Déconnexion du port " + _serialPort.PortName);
        _serialPort.Close();
        timerSupervision.Stop();
        timerConnected.Stop();
        timerUiGraphiques.Stop();
        btnConnexion.Text = "Connexion";
        btnConnexion.BackColor = Color.LightSlateGray;
        cmbSerialPorts.Enabled = true;
        btnCsv.Enabled = false;
        btnLogCsv.Enabled = false;
      }
      else if (cmbSerialPorts.SelectedIndex > -1)
      {
        // With no port selected the click does nothing; Connect errors are logged and shown
        // without changing the UI.
        try
        {
          Connect(cmbSerialPorts.SelectedItem.ToString());
        }
        catch (Exception ex)
        {
          Log.Error("Connexion impossible : " + ex.Message);
          MessageBox.Show("Connexion impossible au port " + cmbSerialPorts.SelectedItem + "\n" + ex.Message, "Information Sysaria");
        }
      }
    }

    private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (tabControl1.SelectedTab == tabPageReglages)
        SetUiReglages();
    }

    private void BtnParametresActuels_Click(object sender, EventArgs e)
    {
      SetUiReglages();
    }

    private async void BtnCsv_Click(object sender, EventArgs e)
    {
      // Buttons are disabled before the await so that another click cannot start a second transfer
      // while the UI thread is free.
      btnCsv.Enabled = false;
      btnLogCsv.Enabled = false;
      btnLoadData.Enabled = false;
      await UploadCsvAsync();
    }

    private async void BtnLogCsv_Click(object sender, EventArgs e)
    {
      btnCsv.Enabled = false;
      btnLogCsv.Enabled = false;
      btnLoadData.Enabled = false;
      // Also stops the graph refresh timer, so its ticks do not run during the log transfer.
      timerUiGraphiques.Stop();
      await UploadLogCsvAsync();
    }

    private void BtnLoadData_Click(object sender, EventArgs e)
    {
      DisplayGraph(OpenFile());
    }
  }
}
