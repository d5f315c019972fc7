/*
 * Drives the form's tabs from the serial device and from CSV files. Timer ticks send text commands
 * ended by '#' (GETVALUE, GETSTATE, CONNECTED, GETLOGSIZE), read each reply up to the next '#',
 * and hand the JSON text to the async UI setters. Any failed exchange goes through Disconnect,
 * which closes the port and stops all three timers. For recorded data, ReworkLog prefixes each
 * downloaded log row with an elapsed time, and DisplayGraph loads a CSV into the shared dataTable,
 * reshapes the time and equipment columns, and opens four chart windows on that same table.
 */
using Serilog;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;


namespace Velrotor
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Modifie les info dans la classe GUI Boutons actifs/inactifs
        /// </summary>
        public async Task SetUiBoutonsAsync(string answer)
        {
            // This 600 ms pause is shorter than the one-second pause of the supervision update
            // started on the same timer tick.
            await Wait(600);
            Log.Debug("JSON Boutons reçu : " + answer);

            // The three mode keys are read only when their option's check box is ticked, but the
            // three state keys (etatVentilation and the two heating states) are always read.
            dynamic jsonBoutons = JObject.Parse(answer);

            // **** activité du bouton principal MODE ON/OFF
            if (!checkVentilation.Checked)
            {
                // The check box comes from the device's useVentilation setting through the
                // settings update. When it is unticked, both ventilation buttons are disabled
                // whatever the device reports.
                btnModeVentilation.Enabled = false;
                btnEtatVentilation.Enabled = false;
                btnModeVentilation.BackColor = System.Drawing.Color.Gray;
                btnModeVentilation.Text = "INACTIF";
            }
            else
            {
                // The device's mode string becomes the button text, and the colour test below
                // compares against that text.
                btnModeVentilation.Text = jsonBoutons.etatModeVentilation;
                btnModeVentilation.Enabled = true;
                // Only the exact lowercase text "auto" counts as automatic mode and locks the
                // state button. Any other value turns the button red and enables the state button.
                if (btnModeVentilation.Text == "auto")
                {
                    btnModeVentilation.BackColor = System.Drawing.Color.OliveDrab;
                    btnEtatVentilation.Enabled = false;
                }
                else
                {
                    btnModeVentilation.BackColor = System.Drawing.Color.Crimson;
                    btnEtatVentilation.Enabled = true;
                }
            }

            // Follows the same rule as ventilation, driven by the useChauffageSecondaire setting
            // through its check box.
            if(!checkChauffageSecondaire.Checked)
            {
                btnModeChauffageSecondaire.Enabled = false;
                btnEtatChauffageSecondaire.Enabled = false;
                btnModeChauffageSecondaire.BackColor = System.Drawing.Color.Gray;
                btnModeChauffageSecondaire.Text = "INACTIF";
            }
            else
            {
                // MODE CHAUFFAGE SECONDAIRE

                btnModeChauffageSecondaire.Text = jsonBoutons.etatModeChauffageSecondaire;
                // The button is re-enabled here because an earlier refresh with the option
                // unticked may have disabled it.
                btnModeChauffageSecondaire.Enabled = true;
                if (btnModeChauffageSecondaire.Text == "auto")
                {
                    btnModeChauffageSecondaire.BackColor = System.Drawing.Color.OliveDrab;
                    btnEtatChauffageSecondaire.Enabled = false;
                }
                else
                {
                    btnModeChauffageSecondaire.BackColor = System.Drawing.Color.Crimson;
                    btnEtatChauffageSecondaire.Enabled = true;
                }
            }    
            

            // Follows the same rule again for the corrector heating, driven by
            // useChauffageCorrecteur.
            if(!checkBoxChauffageCorrecteur.Checked)
            {
                btnEtatChauffageCorrecteur.Enabled = false;
                btnModeChauffageCorrecteur.Enabled = false;
                btnModeChauffageCorrecteur.BackColor = System.Drawing.Color.Gray;
                btnModeChauffageCorrecteur.Text = "INACTIF";
            }
            else
            {
                // MODE CHAUFFAGE CORRECTEUR

                btnModeChauffageCorrecteur.Text = jsonBoutons.etatModeChauffageCorrecteur;
                btnModeChauffageCorrecteur.Enabled = true;
                if (btnModeChauffageCorrecteur.Text == "auto")
                {
                    btnModeChauffageCorrecteur.BackColor = System.Drawing.Color.OliveDrab;
                    btnEtatChauffageCorrecteur.Enabled = false;
                }
                else
                {
                    btnModeChauffageCorrecteur.BackColor = System.Drawing.Color.Crimson;
                    btnEtatChauffageCorrecteur.Enabled = true;
                }

            }

            
            //--------------- etats/TEXT -----------------------------
            // **** activité du bouton VENTILATION
            btnEtatVentilation.Text = jsonBoutons.etatVentilation;
            // State buttons are refreshed even when their option is inactive, so a disabled button
            // still shows the reported state. Only the exact text "ON" lights it; anything else is
            // grey on white.
            if (btnEtatVentilation.Text == "ON")
            {
                btnEtatVentilation.BackColor = System.Drawing.Color.LawnGreen;
                btnEtatVentilation.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                btnEtatVentilation.BackColor = System.Drawing.Color.Gray;
                btnEtatVentilation.ForeColor = System.Drawing.Color.White;
            }

            // **** activité du bouton CHAUFFAGE SECONDAIRE
            btnEtatChauffageSecondaire.Text = jsonBoutons.etatChauffageSecondaire;
            // The secondary heating uses red for ON, where ventilation uses green and the
            // corrector uses gold.
            if (btnEtatChauffageSecondaire.Text == "ON")
            {
                btnEtatChauffageSecondaire.BackColor = System.Drawing.Color.Red;
                btnEtatChauffageSecondaire.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                btnEtatChauffageSecondaire.BackColor = System.Drawing.Color.Gray;
                btnEtatChauffageSecondaire.ForeColor = System.Drawing.Color.White;
            }

            // **** activité du bouton CHAUFFAGE CORRECTEUR
            btnEtatChauffageCorrecteur.Text = jsonBoutons.etatChauffageCorrecteur;
            if (btnEtatChauffageCorrecteur.Text == "ON")
            {
                btnEtatChauffageCorrecteur.BackColor = System.Drawing.Color.Gold;
                btnEtatChauffageCorrecteur.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                btnEtatChauffageCorrecteur.BackColor = System.Drawing.Color.Gray;
                btnEtatChauffageCorrecteur.ForeColor = System.Drawing.Color.White;
            }

        }

        /// <summary>
        /// Modifie les info dans la classe GUI Reglages
        /// </summary>
        private void SetUiReglages()
        {
            // The three settings buttons are enabled as soon as an open port is seen, before the
            // settings are read.
            if (_serialPort != null && _serialPort.IsOpen)
            {
                btnParametresActuels.Enabled = true;
                btnResetUsine.Enabled = true;
                btnSendSetup.Enabled = true;

                try
                {
                    _serialPort.Write("GETSETUP#");
                    // The reply is everything up to the next '#', which is consumed and not
                    // included.
                    string answer = _serialPort.ReadTo("#");
                    // This call is started without waiting for it, so this method returns at once
                    // and the settings controls change about one second later.
                    SetUiReglagesAsync(answer);

                }
                catch
                {
                    // Any failure while writing or reading logs the error and disconnects, which
                    // also stops every polling timer.
                    Log.Error("lecture json 'setUpJson' impossible");
                    Disconnect("impossible de mettre à jour l'onglet : Réglages");
                }
                
            }
            else
            {
                string caption = "Information Sysaria";
                // With no open port, nothing is sent and the user is only told why the settings
                // tab stays empty.
                MessageBox.Show("Pas de connexion active : \nLes paramètres actifs ne sont pas affichés \net ne peuvent pas être mis à jour", caption);
            }
        }

        /// <summary>
        /// Modifie les valeurs dans l'onglet supervision dans la classe GUI Supervision
        /// </summary>
        private void SetUiSupervision()
        {
            if (_serialPort.IsOpen)
            {
                try
                {
                    // Stale bytes left from an earlier exchange are dropped, so ReadTo returns the
                    // answer to GETVALUE and not a leftover fragment.
                    _serialPort.DiscardInBuffer();
                    _serialPort.Write("GETVALUE#");
                    string answer = _serialPort.ReadTo("#");
                    // This call is started without waiting for it, and the text boxes are filled
                    // one second later.
                    SetUiSupervisionAsync(answer);

                }
                catch
                {
                    Log.Error("lecture json supervision impossible");
                    // A failed exchange closes the port, so the button-state request that the
                    // timer sends next finds it closed and is skipped.
                    Disconnect("impossible de mettre à jour l'onglet : Supervision");
                }
                
            }
                
            
        }

        /// <summary>
        /// Modifie les valeurs dans l'onglet etat des boutons dans la classe GUI Supervision
        /// </summary>
        private void SetUiBoutons()
        {
            if (_serialPort.IsOpen)
            {
                try 
                { 
                    // The input buffer is cleared for the same reason as in the supervision read,
                    // so the reply belongs to GETSTATE.
                    _serialPort.DiscardInBuffer();
                    _serialPort.Write("GETSTATE#");
                    string answer = _serialPort.ReadTo("#");
                    // This call is started without waiting for it, and the buttons are updated 600
                    // ms later.
                    SetUiBoutonsAsync(answer);
                }
                catch
                {
                    Log.Error("lecture json 'etats des boutons' impossible");
                    Disconnect("impossible de mettre à jour les informations : Etat");
                }

            }

        }

        /// <summary>
        /// import les infos "temps d'acquisition" dans un log en cours
        /// </summary>
        /// <param name="dataPath"></param>
        private void ReworkLog(String dataPath)
        {
            // A null path, as returned by a cancelled save dialog, leaves everything untouched.
            if (dataPath != null)
            {
                try
                {
                    Log.Information("fichier de log pour ajout des informations de temps : " + dataPath);
                    string directory = Path.GetDirectoryName(dataPath);
                    // The temporary file sits in the same folder as the log. File.Create below
                    // empties any tempLog.csv already there.
                    string tempPath = Path.GetDirectoryName(dataPath) + @"\tempLog.csv";
                    Log.Information("Repertoire en cours: " + directory);
                    Log.Information("Chemin de fichier temporaire: " + tempPath);

                    // remise a zero du fichier temporaire 
                    using (File.Create(tempPath)) { }
                    Log.Information("RAZ du fichier temporaire: " + tempPath);

                    // lecture des infos dans le fichier de log actif
                    using (TextFieldParser parser = new TextFieldParser(dataPath))
                    {
                        // Rows are split on commas; TextFieldParser also honours quoted fields.
                        parser.TextFieldType = FieldType.Delimited;
                        parser.SetDelimiters(",");
                        int rowNumber = 0;

                        while (!parser.EndOfData)
                        {
                            //Processing row
                            var fields = new List<string>(parser.ReadFields());

                            // on reprend pas l'entete, on met à jour le ligne de mesure (+1)
                            if (rowNumber != 0)
                            {
                                // Row 0 is the header and is copied unchanged. Each later row gets
                                // its index times 120 as a new first field, so rows 1, 2 and 3
                                // start with 120, 240 and 360. DisplayGraph later reads that field
                                // as temps(sec) and divides it by 60, turning 240 into 4.
                                fields.Insert(0, (rowNumber * 120).ToString());
                            }

                            // on ecrit une nouvelle ligne dans le fichier temporaire
                            try
                            {
                                // Each row reopens the temporary file in append mode and closes it
                                // again, so the file holds every row written so far.
                                using (StreamWriter sw = File.AppendText(tempPath))
                                {
                                    var line = String.Join(",", fields);
                                    sw.WriteLine(line);
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Pb rework log au moment de l'écriture de fichier : " + ex.Message);
                                // le log actif n'est pas remplacé par une copie incomplète
                                throw;
                            }

                            // The header is counted too, so the logged total is the number of data
                            // rows plus one.
                            rowNumber++;
                        }
                        Log.Information("Nombre de ligne modifiée avec ajout des information de temps : " + rowNumber.ToString());

                    }

                    // on efface le log actif et le remplace par le log temporaire
                    File.Delete(dataPath);
                    // Delete then Move swaps in the rewritten copy. This runs only after the
                    // parser's using block has ended, which releases its handle on the log.
                    File.Move(tempPath, dataPath);
                }
                catch
                {
                    // Any failure is only logged, and the caller is not told.
                    Log.Information("erreur Rework LOG");
                }
            }
        }

        /// <summary>
        /// affiche les 4 graphiques issus du journal dans le programme principal
        /// </summary>
        /// <param name="dataPath"></param>
        private void DisplayGraph(String dataPath)
        {
            // pas de fichier choisi : rien à afficher
            bool pbImportCsv = dataPath == null;

            // A null path skips loading; with pbImportCsv already set, no charts are opened.
            if (dataPath != null)
            {
                try
                {

                    // Rows from a previously loaded file are removed, so the table holds only this
                    // file's rows.
                    if (dataTable.Rows.Count > 0)
                    {
                        dataTable.Rows.Clear();
                        CreateTable();
                    }

                    Log.Information("fichier pour analyse : " + dataPath);

                    // Get the data from CSV to DataTable.
                    using (TextFieldParser parser = new TextFieldParser(dataPath))
                    {
                        parser.TextFieldType = FieldType.Delimited;
                        parser.SetDelimiters(",");
                        int rowNumber = 0;

                        while (!parser.EndOfData)
                        {
                            // ligne d'entête pour les noms de colonnes > pas importé dans la grille
                            if (rowNumber == 0)
                            {
                                //Processing row
                                parser.ReadFields();
                                // The header row is read and discarded. Later values are added by
                                // position, so each row's fields must follow the table's column
                                // order.
                                rowNumber++;
                                continue;
                            }

                            //Processing row
                            var fieldsvalues = parser.ReadFields();

                            // transforme la valeur des champs floats "," <=> "."
                            for (int j = 0; j < fieldsvalues.Length; j++)
                            {
                                // Dots become commas so the float columns accept the text under a
                                // decimal-comma culture, and "nan" becomes 0. For example, "21.5"
                                // is stored as "21,5".
                                fieldsvalues[j] = fieldsvalues[j].Replace(".", ",");
                                fieldsvalues[j] = fieldsvalues[j].Replace("nan", "0");
                            }

                            // Rows.Add converts each string to its column type. A value that does
                            // not convert, or a row with more fields than columns, throws and
                            // lands in the catch below.
                            dataTable.Rows.Add(fieldsvalues);
                            rowNumber++;

                        }

                        // ----------------------------------- mise à jour de la derniere colonne de la grille avec l'impact du chauffage sur la mesure
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            // The last column is filled as ambient minus primary temperature: with
                            // T ambiance 20 and T primaire 18.5, it holds 1.5.
                            dataTable.Rows[i]["différence Primaire/Ambiance"] = Convert.ToSingle(Convert.ToDouble(dataTable.Rows[i]["T ambiance"]) - Convert.ToDouble(dataTable.Rows[i]["T primaire"]));
                        }

                    }
                }
                catch
                {
                    // A malformed file shows a message and marks the import as failed, so no
                    // charts open.
                    Log.Error("==> Fichier csv non conforme");
                    pbImportCsv = true;
                    string caption = "Information Sysaria";
                    MessageBox.Show("Fichier csv non conforme \nEst-ce un format csv type Sysaria ?", caption);


                }

            }

            // si tous les fichiers sont correctemet lus et dispo 
            if (dataTable.Rows.Count < 1)
            {
                // An empty table also blocks the charts, which covers a file holding only its
                // header row.
                pbImportCsv = true;
            }

            if (!pbImportCsv)
            {
                // rework des données pour avoir le temps en minutes
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Elapsed seconds are converted to minutes in place under the same column
                    // name, so 240 becomes 4.
                    Single secondes = Convert.ToSingle(dataTable.Rows[i]["temps(sec)"]);
                    dataTable.Rows[i]["temps(sec)"] = (secondes / 60f);
                }

                // rework des données pour avoir les single en NULL si ventilation OFF
                int ventilationOFF = 0, nbrelignesAll = 0;
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // A row reading "OFF" is set to null. Any other row replaces its state text
                    // with a temperature string, so the column holds a value only while that
                    // equipment is not OFF.
                    if (dataTable.Rows[i]["ventilation"].ToString() == "OFF")
                    {
                        dataTable.Rows[i]["ventilation"] = null;
                        ventilationOFF++;
                    }
                    else
                    {
                        // Ventilation rows take the Primary/Ambient difference. Replace turns the
                        // culture's comma back into a dot, so 1,5 is stored as "1.5".
                        dataTable.Rows[i]["ventilation"] = dataTable.Rows[i]["différence Primaire/Ambiance"].ToString().Replace(",",".");
                    }
                    nbrelignesAll++;
                }
                Log.Information("nombre de ligne ventilation OFF modifiées en NULL : " + ventilationOFF.ToString() + "/" + nbrelignesAll.ToString());

                // rework des données pour avoir les infos chauffage secondaire en NULL si chauffage secondaire OFF
                int chaufferSecondaireOFF = 0;
                nbrelignesAll = 0;
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.Rows[i]["chauffage secondaire"].ToString() == "OFF")
                    {
                        dataTable.Rows[i]["chauffage secondaire"] = null;
                        chaufferSecondaireOFF++;
                    }
                    else
                    {
                        // Secondary heating rows take the T secondaire value as dotted text.
                        dataTable.Rows[i]["chauffage secondaire"] = dataTable.Rows[i]["T secondaire"].ToString().Replace(",", ".");
                    }
                    nbrelignesAll++;
                }
                Log.Information("nombre de ligne chauffage secondaire OFF modifiées en NULL : " + chaufferSecondaireOFF.ToString() + "/" + nbrelignesAll.ToString());

                // rework des données pour avoir les infos chauffage correcteur en NULL si chauffage correcteur OFF
                chaufferSecondaireOFF = 0;
                nbrelignesAll = 0;
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.Rows[i]["chauffage correcteur"].ToString() == "OFF")
                    {
                        dataTable.Rows[i]["chauffage correcteur"] = null;
                        chaufferSecondaireOFF++;
                    }
                    else
                    {
                        // Corrector heating rows are also filled from T secondaire. The counter
                        // reused here was reset above, so it counts only this column.
                        dataTable.Rows[i]["chauffage correcteur"] = dataTable.Rows[i]["T secondaire"].ToString().Replace(",", ".");
                    }
                    nbrelignesAll++;
                }
                Log.Information("nombre de ligne chauffage correcteur OFF modifiées en NULL : " + chaufferSecondaireOFF.ToString() + "/" + nbrelignesAll.ToString());

                // affichage du fichier en cours pour info
                activeCsvFile = dataPath;
                // The file is recorded as active only when loading succeeded and the table is not
                // empty.
                labelActivCsv.Text = "Fichier en cours : " + Path.GetFileName(activeCsvFile);

                // Four chart windows receive the numbers 1 to 4 and the same dataTable instance,
                // so all of them read the reshaped table. Show opens each one without blocking the
                // main form.
                FormChart form2 = new FormChart(1, dataTable, activeCsvFile);
                form2.Show();
                FormChart form3 = new FormChart(2, dataTable, activeCsvFile);
                form3.Show();
                FormChart form4 = new FormChart(3, dataTable, activeCsvFile);
                form4.Show();
                FormChart form5 = new FormChart(4, dataTable, activeCsvFile);
                form5.Show();


            }
        }


    
    private void TimerSupervision_Tick(object sender, EventArgs e)
    {
        // Each tick runs the supervision exchange and then the button-state exchange on the same
        // port. If the first disconnects, the second finds the port closed and does nothing.
        if(_serialPort.IsOpen)
        {
            SetUiSupervision();
            SetUiBoutons();
        }
    }

    private void TimerConnected_Tick(object sender, EventArgs e)
    {
        // Acts as a heartbeat: each tick sends CONNECTED, and only the exact reply CONNECTEDOK
        // resets connectedTry.
        if(_serialPort != null && _serialPort.IsOpen)
        {
            try
            {
                _serialPort.Write("CONNECTED#");
                var connected = _serialPort.ReadTo("#");
                // Any other reply leaves the counter unchanged; only an exception counts as a
                // miss.
                if(connected == "CONNECTEDOK")
                {
                    connectedTry = 0;
                }
            }
            catch
            {
                    
                    connectedTry++;
                    Log.Error("Contrôle de connexion >> pas de réponse #" + connectedTry.ToString());
                    // Three failed exchanges in a row trigger a disconnect, a counter reset and a
                    // reconnection attempt that waits five seconds before reopening the selected
                    // port.
                    if (connectedTry >= 3)
                    {
                        Disconnect("Pb au moment du contrôle de connexion : pas de réponse du boîtier");
                        connectedTry = 0;
                        // Reconnect is started without being awaited, so this handler returns at
                        // once while the five-second wait runs.
                        Reconnect();
                    }
            }
        }
        else
        {
            // When no open port is found, the counter also climbs, but reaching three only
            // disconnects; no reconnection is tried.
            connectedTry++;
            Log.Information("Contrôle de connexion >> pas de port ouvert #" + connectedTry.ToString());
            if (connectedTry >= 3)
            {
                Disconnect("Pb au moment du contrôle de connexion : pas de port actif et ouvert");
                connectedTry = 0;
            }
        }
    }

    private void TimerUiGraphiques_Tick(object sender, EventArgs e)
    {
        try 
        {
            // Refreshes the log-size progress bar. This timer is started again at the end of each
            // completed log download.
            SetUiGraphiquesAsync();
        }
        catch
        {
            Log.Error("Mise à jour de l'onglet graphique impossible");
        }
        
    }

    private void Disconnect(string info)
    {
        Log.Information("Contrôle de connexion >> connexion non valide >> libération du port COM" + info);
        // The port is closed before the timers stop, then all three polling timers are halted so
        // that no further commands are sent until the user reconnects.
        _serialPort.Close();
        timerSupervision.Stop();
        timerConnected.Stop();
        timerUiGraphiques.Stop();

        // PortName stays set after Close, so the message can still name the port.
        string message = "Le port " + _serialPort.PortName + " semble fermé \n" + info;
        string caption = "Information Sysaria";
        MessageBox.Show(message, caption);

        // The connect button and port list are reset so that a new connection can be made by hand.
        btnConnexion.Text = "Connexion";
        btnConnexion.BackColor = System.Drawing.Color.LightSlateGray;
        cmbSerialPorts.Enabled = true;
    }

    private string SaveFile()
    {
        // Returns the chosen path, or null when the dialog is cancelled. The download methods
        // treat null as cancel and send no download request.
        using (SaveFileDialog sfd = new SaveFileDialog())
        {
            sfd.InitialDirectory = "c:\\";
            sfd.Filter = "csv file|*.csv";
            sfd.FileName = "mesures_Sysaria";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                return sfd.FileName;
            }
            return null;
        }
    }

    private string OpenFile()
    {
        // Returns the chosen CSV path, or null when the dialog is cancelled.
        using (OpenFileDialog ofd = new OpenFileDialog())
        {
            ofd.InitialDirectory = "c:\\";
            ofd.Filter = "csv file|*.csv";

            if (ofd.ShowDialog() == DialogResult.OK)
                return ofd.FileName;
            else
                return null;
        }
    }

    private static DataTable CreateTable()
    {
        // Rows are added by position, so the column order must follow the CSV field order. The
        // three equipment columns are strings because they first hold state text and are later
        // rewritten to a temperature string or null.
        var myTable = new DataTable
        {
            Columns =
            {
                {"temps(sec)", typeof(float)},
                {"T ambiance", typeof(float)},
                {"T primaire", typeof(float)},
                {"T secondaire", typeof(float)},
                {"T araignee", typeof(float)},
                {"Humidite", typeof(float)},
                {"Pression", typeof(float)},
                {"Point de rosee", typeof(float)},
                {"Altitude", typeof(float)},
                {"alimentation(V)", typeof(float)},
                {"chauffage secondaire", typeof(string)},
                {"ventilation", typeof(string)},
                {"chauffage correcteur", typeof(string)},
                {"différence Primaire/Ambiance", typeof(float)}
            }
        };
        return myTable;
    }

    #region Designer generated code

    protected override void Dispose(bool disposing)
    {
        // The designer-created components are released only on an explicit dispose, before the
        // base form cleans up.
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    #endregion
    }
}
