/*
 * Downloads recorded data from the device into a CSV file the user picks. Both methods reset the
 * device's read position, create or empty the file and ask for a row count to size the progress
 * bar. They then append the header and repeated chunks of rows, reading each reply up to '#',
 * while the connect button stays locked. The first method charts the file directly, while the log
 * variant first adds elapsed times with ReworkLog and restarts the log-size timer.
 */
using Serilog;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Velrotor
{
    public partial class FormMain : Form
    {
        public async Task UploadCsvAsync()
        {
            string filePath = SaveFile();
            if (filePath != null)
            {
                btnConnexion.Enabled = false;
                Log.Information("Remise à zéro des paramètres de lecture du csv ! --> envoi RESETCSVSAMPLE");
                _serialPort.Write("RESETCSVSAMPLE#");

                // Creates or truncates the chosen file, so the appends below start from an empty
                // file.
                using (File.Create(filePath)) { }

                _serialPort.Write("GETCSVSIZE#");
                string csvSize = _serialPort.ReadTo("#");
                // The row count must parse as a short, so it can be at most 32767.
                progressBarCsv.Maximum = short.Parse(csvSize);
                Log.Information("Nb de ligne csv : " + csvSize);

                // Rows come ten per request. A count of 25 gives 2, and the loop below then runs
                // for i = 0, 1 and 2, one request more than the quotient, which covers the last
                // five rows.
                int nbOfRequest = short.Parse(csvSize) / 10;
                int i = 0;
                _serialPort.Write("GETCSVHEADER#");
                string csv = _serialPort.ReadTo("#");
                await Wait(50);

                // Each reply advances the bar by 10, matching ten rows per request against a
                // Maximum equal to the row count.
                progressBarCsv.Increment(10);
                File.AppendAllText(filePath, csv);
                Log.Information("Header csv reçu");
                Log.Debug(csv);

                // si nb de csv < 10
                if (nbOfRequest == 0)
                {
                    // With fewer than ten rows, including zero, a single request is sent. A
                    // failure here only shows a message and keeps the header-only file.
                    try
                    {
                        _serialPort.Write("GETCSVSAMPLE#");
                        csv = _serialPort.ReadTo("#");
                        await Wait(30);
                        progressBarCsv.Increment(10);
                        File.AppendAllText(filePath, csv);
                        Log.Information("lignes csv reçues : moins de 10 relevés");
                    }
                    catch
                    {
                        string caption = "Information Sysaria";
                        MessageBox.Show("Le fichier csv semble vide (enregistrement des mesures toutes les 2 minutes)... patience. Seul l'entête csv sera téléchargé", caption);
                    }

                }

                while (nbOfRequest > 0 && i <= nbOfRequest)
                {
                    _serialPort.Write("GETCSVSAMPLE#");
                    csv = _serialPort.ReadTo("#");
                    await Wait(30);
                    progressBarCsv.Increment(10);
                    File.AppendAllText(filePath, csv);
                    Log.Information("lignes csv reçues " + i.ToString() + "/" + nbOfRequest.ToString());

                    i++;
                };


                activeCsvFile = filePath;
                labelActivCsv.Text = "Fichier en cours : " + Path.GetFileName(activeCsvFile);
                // Charts open only when the device reported at least one row.
                if (short.Parse(csvSize) > 0)
                {
                    DisplayGraph(filePath);
                }

                Log.Information("téléchargement fini");
                btnCsv.Enabled = true;
                btnLogCsv.Enabled = true;
                btnLoadData.Enabled = true;
                progressBarCsv.Value = 0;
                btnConnexion.Enabled = true; 
            }
            else
            {
                // On cancel nothing is sent to the device; any bytes waiting on the port are
                // dropped and the buttons are made usable again.
                _serialPort.DiscardInBuffer();
                btnCsv.Enabled = true;
                btnLogCsv.Enabled = true;
                btnLoadData.Enabled = true;
                btnConnexion.Enabled = true;
            }

        }

        public async Task UploadLogCsvAsync()
        {
            string filePath = SaveFile();
            if (filePath != null)
            {
                btnConnexion.Enabled = false;
                Log.Information("Remise à zéro des paramètres de lecture du csv ! --> envoi RESETCSVSAMPLE");
                _serialPort.Write("RESETCSVSAMPLE#");

                using (File.Create(filePath)) { }

                // GETLOGREADY supplies the log's row count, where the plain download uses
                // GETCSVSIZE.
                _serialPort.Write("GETLOGREADY#");
                string csvSize = _serialPort.ReadTo("#");
                await Wait(200);
                progressBarCsv.Maximum = short.Parse(csvSize);
                Log.Information("Nb de ligne csv : " + csvSize);

                _serialPort.Write("GETCSVHEADER#");
                string csv = _serialPort.ReadTo("#");
                await Wait(50);

                progressBarCsv.Increment(10);
                File.AppendAllText(filePath, csv);
                Log.Information("Header csv reçu");
                Log.Debug(csv);


                // Uses the same chunking: a count of 35 gives 3, and the loop sends four
                // GETLOGSAMPLE requests.
                int nbOfRequest = short.Parse(csvSize) / 10;
                int i = 0;

                // si nb de csv < 10
                if (nbOfRequest == 0)
                {
                    try
                    {
                        _serialPort.Write("GETLOGSAMPLE#");
                        csv = _serialPort.ReadTo("#");
                        await Wait(30);
                        progressBarCsv.Increment(10);
                        File.AppendAllText(filePath, csv);
                        Log.Information("lignes log reçues : moins de 10 relevés");
                    }
                    catch
                    {
                        string caption = "Information Sysaria";
                        MessageBox.Show("Le fichier csv semble vide. Seul l'entête csv sera téléchargé", caption);
                    }

                }

                while (nbOfRequest > 0 && i <= nbOfRequest)
                {
                    _serialPort.Write("GETLOGSAMPLE#");
                    csv = _serialPort.ReadTo("#");
                    await Wait(30);
                    progressBarCsv.Increment(10);
                    File.AppendAllText(filePath, csv);
                    Log.Information("lignes log reçues " + i.ToString() + "/" + nbOfRequest.ToString());

                    i++;
                };

                activeCsvFile = filePath;
                labelActivCsv.Text = "Fichier en cours : " + Path.GetFileName(activeCsvFile);
                Log.Information("csvSize : " + csvSize);
                // ReworkLog must run before DisplayGraph, because the chart loader reads each
                // row's first field as temps(sec), and that field exists only after the rework
                // adds it.
                ReworkLog(filePath);
                if (short.Parse(csvSize) > 0)
                {
                    DisplayGraph(filePath);
                }
                Log.Information("téléchargement fini");

                btnLogCsv.Enabled = true;
                btnCsv.Enabled = true;
                btnLoadData.Enabled = true;
                progressBarCsv.Value = 0;
                // The log-size timer restarts only after a completed log download, not after a
                // cancel or a plain CSV download.
                timerUiGraphiques.Start();
                btnConnexion.Enabled = true;
            }
            else
            {
                _serialPort.DiscardInBuffer();
                btnLogCsv.Enabled = true;
                btnCsv.Enabled = true;
                btnLoadData.Enabled = true;
                btnConnexion.Enabled = true;
            }



        }
    }
}
