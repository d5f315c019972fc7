/*
 * Polls the device over the form's serial port and pushes its replies into the supervision tab,
 * the reconnection path and the log-size bar. Each pause goes through Wait, which yields to the UI
 * thread rather than blocking it, so the form stays responsive during the one-second, five-second
 * and 50 ms delays.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Serilog;

namespace Velrotor
{
    public partial class FormMain
    {

        public async Task SetUiSupervisionAsync(string answer)
        {
            // The pause comes before parsing, so the boxes change one second after the reply was
            // read, and a malformed reply fails the returned task at that point.
            await Wait(1000);
            Log.Debug("JSON Supervision reçu : " + answer);
            // Through dynamic, each key is looked up by name at run time, and each value is then
            // assigned to a Text property.
            dynamic json = JObject.Parse(answer);
            mAmbiance.Text = json.tAmbiance;
            mPrimaire.Text = json.tPrimaire;
            mSecondaire.Text = json.tSecondaire;
            mAraignee.Text = json.tAraignee;
            mHumidite.Text = json.humidite;
            mRosee.Text = json.pointRosee;
            mPression.Text = json.pression;
            mAltitude.Text = json.altitude;
            mTension.Text = json.tension;

            tAmbiance.Text = json.deltaTAmbiance;
            tPrimaire.Text = json.deltaTPrimaire;
            tSecondaire.Text = json.deltaTSecondaire;
            tAraignee.Text = json.deltaTAraignee;
            tPression.Text = json.deltaPression;
            tRosee.Text = json.deltaRosee;
            tHumidite.Text = json.deltaHumidite;

            textTemps.Text = json.temps;
            textTempsReference.Text = json.tempsRef;
        }

        
        public async Task Wait(int delay)
        {
            await Task.Delay(delay);
        }

        public async Task Reconnect()
        {
            await Wait(5000);
            try
            {
                if (cmbSerialPorts.SelectedIndex > -1)
                {
                    // The port name is taken exactly as it appears in the combo box list.
                    Connect(cmbSerialPorts.SelectedItem.ToString());
                }
                else
                {
                    MessageBox.Show("Pas de port COM sélectionné. Reconnectez-vous manuellement", "Information Sysaria");

                }
            }
            catch
            {
                Log.Information("pas de Reconnexion possible");
            }
        }
        public async Task SetUiGraphiquesAsync()
        {
            if (_serialPort != null && _serialPort.IsOpen)
            {
                // The reply is read up to the '#' terminator and parsed as a whole number: a reply
                // of 42 sets the bar to 42 and the label to "42 %".
                _serialPort.Write("GETLOGSIZE#");
                await Wait(50);
                String answer = _serialPort.ReadTo("#");
                progressBarLog.Value = Int16.Parse(answer);
                answer += " %";
                labelLogSize.Text = answer;
            }
        }


    }
}
