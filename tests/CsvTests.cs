/*
 * Drives FormMain's Graphiques tab through real button clicks to check two things: loading a CSV
 * file from disk, and downloading the measurement CSV and the log from the box run by Box. Each
 * test builds the form on the shared UI thread through Ui.Run. It answers the modal file or
 * message dialogs with Ui.OnDialog, queued before the click, and then inspects the private
 * dataTable field or the written file. Downloads finish asynchronously, so those tests wait for
 * the button to be enabled again before comparing files.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Velrotor.Tests
{
  // Téléchargement du csv et du log du boîtier, ouverture d'un csv.
  public class CsvTests
  {
    private static string TempFile(string name)
    {
      // A fresh random directory per call lets each test keep a fixed file name without colliding
      // with earlier runs or other files in the temp folder.
      string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      Directory.CreateDirectory(directory);
      return Path.Combine(directory, name);
    }

    // les boutons ne se cliquent que sur leur onglet visible
    private static FormMain Graphiques(FormMain form)
    {
      form.Show();
      // Index 2 is the Graphiques page, third in the tab order checked by FormMainTests.
      Ui.Get<TabControl>(form, "tabControl1").SelectedIndex = 2;
      return form;
    }

    [Fact]
    public void OuvrirUnCsvSysaria_RemplitLaTableEtOuvreLesQuatreGraphiques()
    {
      Ui.Run(() =>
      {
        FormMain form = Graphiques(new FormMain());
        // The answer must be queued before the click because PerformClick blocks inside the modal
        // dialog until that dialog is closed.
        Ui.OnDialog(dialog => Ui.ChooseFile(dialog, Box.Csv));
        Ui.Get<Button>(form, "btnLoadData").PerformClick();

        var table = Ui.Get<DataTable>(form, "dataTable");
        Assert.Equal(24, table.Rows.Count);
        // 120,7.85,9.40,9.05,... ventilation et chauffage secondaire ON, chauffage correcteur OFF
        DataRow row = table.Rows[1];
        // The line's 120 is expected back as 2 in this column, and -1.55 equals 7.85 minus 9.40
        // from the same line.
        Assert.Equal(2f, row["temps(sec)"]);
        Assert.Equal(-1.55f, (float)row["différence Primaire/Ambiance"], 4);
        Assert.Equal("-1.55", row["ventilation"]);
        Assert.Equal("9.05", row["chauffage secondaire"]);
        Assert.Equal(DBNull.Value, row["chauffage correcteur"]);
        // 360,... chauffage secondaire OFF ; 600,... T araignee nan lue 0
        Assert.Equal(DBNull.Value, table.Rows[3]["chauffage secondaire"]);
        Assert.Equal(0f, table.Rows[5]["T araignee"]);
        Assert.Equal(4, Application.OpenForms.OfType<FormChart>().Count());

        // choix annulé : rien n'est relu ni rouvert
        Ui.OnDialog(dialog => dialog.Close());
        Ui.Get<Button>(form, "btnLoadData").PerformClick();
        Assert.Equal(2f, row["temps(sec)"]);
        Assert.Equal(4, Application.OpenForms.OfType<FormChart>().Count());
      });
    }

    [Fact]
    public void OuvrirUnAutreCsv_LeDitNonConforme()
    {
      string path = TempFile("autre.csv");
      File.WriteAllText(path, "nom,age\nbob,douze\n");
      Ui.Run(() =>
      {
        FormMain form = Graphiques(new FormMain());
        string caption = null;
        Ui.OnDialog(dialog =>
        {
          // This handler is registered inside the first answer, so it only starts looking after
          // the file dialog has been answered and catches the message box raised for the rejected
          // file.
          Ui.OnDialog(message => { caption = message.Text; message.Close(); });
          Ui.ChooseFile(dialog, path);
        });
        Ui.Get<Button>(form, "btnLoadData").PerformClick();
        Assert.Equal("Information Sysaria", caption);
        Assert.Empty(Application.OpenForms.OfType<FormChart>());
      });
    }

    [Theory]
    [InlineData(24)]
    [InlineData(5)]
    public void TelechargerLeCsv_EcritEnteteEtToutesLesLignes(int lines)
    {
      string csv = TempFile("boitier.csv");
      // Take(lines + 1) keeps the header plus the requested number of data lines, so 5 gives a
      // six-line file; the download is checked on the full file and on a short one.
      File.WriteAllLines(csv, File.ReadAllLines(Box.Csv).Take(lines + 1));
      string path = TempFile("mesures.csv");
      using (new Box(csv))
        Ui.Run(() =>
        {
          FormMain form = Graphiques(Ui.Connect());
          // la jauge du log interroge aussi le boîtier : ses réponses se mêleraient au téléchargement
          Ui.Get<Timer>(form, "timerUiGraphiques").Stop();
          Ui.OnDialog(dialog => Ui.ChooseFile(dialog, path));
          var button = Ui.Get<Button>(form, "btnCsv");
          button.PerformClick();
          // The test relies on btnCsv being disabled while the download runs; Until pumps messages
          // so completion can re-enable it, and it fails after ten seconds.
          Assert.True(Ui.Until(() => button.Enabled));
          Assert.Equal(File.ReadAllText(csv), File.ReadAllText(path));
          Assert.Equal(4, Application.OpenForms.OfType<FormChart>().Count());
        });
    }

    [Fact]
    public void TelechargerLeLog_InsereLeTempsDeChaqueLigne()
    {
      string path = TempFile("log.csv");
      using (new Box())
        Ui.Run(() =>
        {
          FormMain form = Graphiques(Ui.Connect());
          Ui.OnDialog(dialog => Ui.ChooseFile(dialog, path));
          var button = Ui.Get<Button>(form, "btnLogCsv");
          button.PerformClick();
          Assert.True(Ui.Until(() => button.Enabled));
          string[] box = File.ReadAllLines(Box.Csv);
          // ReworkLog : 120 s par ligne de log, dès la première
          var expected = box.Take(1).Concat(box.Skip(1).Select((line, i) => (i + 1) * 120 + line.Substring(line.IndexOf(','))));
          Assert.Equal(expected, File.ReadAllLines(path));
          // The timerUiGraphiques timer must be running again once the log download has finished.
          Assert.True(Ui.Get<Timer>(form, "timerUiGraphiques").Enabled);
        });
    }
  }
}
