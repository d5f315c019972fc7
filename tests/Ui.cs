/*
 * Provides the shared test plumbing. It runs queued test bodies on one long-lived STA thread with
 * a WinForms synchronization context, reads private form fields by reflection, and answers modal
 * dialogs automatically. It also holds Box, which serves a measurement file from SysariaBox.exe on
 * a pseudo-terminal made by socat. Tests reach the UI thread only through Ui.Run, queue dialog
 * answers before the click that opens them, and wrap any serial work in a Box disposed afterwards.
 * Parallel runs are disabled because all tests share that thread, the dialog state and the single
 * port path.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velrotor.Tests
{
  // Aides des tests : fil d'interface avec sa boucle de messages, champs privés des fenêtres, dialogues modaux.
  static class Ui
  {
    // un seul fil d'interface pour tous les tests : le contexte de synchronisation de Mono reste lié au premier fil
    private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

    static Ui()
    {
      // The thread is a background thread so it never keeps the test process alive, and it is STA
      // because Windows Forms dialogs require it; between tests it blocks on the queue.
      var thread = new Thread(() =>
      {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        foreach (Action action in work.GetConsumingEnumerable())
          action();
      });
      thread.IsBackground = true;
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
    }

    // exécute body sur le fil d'interface en culture française, comme Program.Main, puis ferme les fenêtres restées ouvertes
    public static void Run(Action body)
    {
      Exception error = null;
      var done = new ManualResetEventSlim();
      work.Add(() =>
      {
        try
        {
          body();
        }
        catch (Exception e)
        {
          error = e;
        }
        // Every form left open is disposed after each body, even one that threw, so the next test
        // starts with no stray windows; the list is copied first because disposing changes
        // OpenForms.
        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
          form.Dispose();
        done.Set();
      });
      done.Wait();
      // Rethrowing through ExceptionDispatchInfo keeps the original stack trace on the calling
      // test thread.
      if (error != null)
        ExceptionDispatchInfo.Capture(error).Throw();
    }

    // fait tourner la boucle de messages jusqu'à la condition, faux après timeout ms
    public static bool Until(Func<bool> condition, int timeout = 10000)
    {
      var watch = Stopwatch.StartNew();
      while (!condition())
      {
        if (watch.ElapsedMilliseconds > timeout)
          return false;
        // DoEvents processes pending messages, so timers, marshalled callbacks and button state
        // changes still happen while waiting.
        Application.DoEvents();
        Thread.Sleep(20);
      }
      return true;
    }

    // ouvre FormMain et se connecte au boîtier comme l'utilisateur
    public static FormMain Connect()
    {
      var form = new FormMain();
      form.Show();
      Get<ComboBox>(form, "cmbSerialPorts").SelectedItem = Box.Port;
      Get<Button>(form, "btnConnexion").PerformClick();
      return form;
    }

    public static T Get<T>(object owner, string field)
    {
      // Only fields declared on the runtime type of owner are found; a missing or misspelled name
      // makes GetField return null and this line throw NullReferenceException.
      return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    // le dernier dialogue répondu : Mono le garde visible un moment après sa réponse
    private static Form answered;

    // répond au prochain dialogue modal (boîte de message, choix de fichier) dès qu'il s'ouvre
    public static void OnDialog(Action<Form> answer)
    {
      // A Windows Forms timer ticks on the UI thread only while a message loop runs, which
      // includes the modal loop of the dialog being waited for.
      var timer = new System.Windows.Forms.Timer { Interval = 100 };
      timer.Tick += (s, e) =>
      {
        // Skipping the last answered dialog keeps one that is still closing from being answered
        // twice.
        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && f != answered);
        if (dialog == null)
          return;
        // Disposing the timer on the first match makes each call answer exactly one dialog.
        timer.Dispose();
        answered = dialog;
        answer(dialog);
      };
      timer.Start();
    }

    // le dialogue de fichier de Mono : la dernière ComboBox est le nom du fichier
    public static void ChooseFile(Form dialog, string path)
    {
      // This throws if the dialog holds no ComboBox; the AcceptButton then confirms the typed
      // path.
      dialog.Controls.Cast<Control>().Last(c => c.GetType() == typeof(ComboBox)).Text = path;
      dialog.AcceptButton.PerformClick();
    }
  }

  // Le stand-in du boîtier sur un pseudo-port /dev/ttyUSB0 fait par socat.
  sealed class Box : IDisposable
  {
    public const string Port = "/dev/ttyUSB0";
    public static readonly string Csv = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mesures.csv");
    private readonly Process socat;

    public Box(string csv = null)
    {
      string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysariaBox.exe");
      // socat creates a raw pseudo-terminal linked at Port and runs SysariaBox.exe under mono on
      // the given CSV, or on Csv when none is given.
      socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Port} \"exec:mono {exe} {csv ?? Csv}\"") { UseShellExecute = false });
      // Polls up to 100 times at 50 ms, about five seconds, for the link to appear.
      for (int i = 0; i < 100 && !File.Exists(Port); i++)
        Thread.Sleep(50);
      Assert.True(File.Exists(Port), "socat n'a pas créé " + Port);
    }

    // le boîtier se tait (le port reste)
    public void Suspend() => Signal("-STOP");

    public void Resume() => Signal("-CONT");

    public void Dispose()
    {
      if (socat.HasExited)
        return;
      // A suspended child is continued first so it is not left stopped when socat is killed.
      Resume();
      Process.Start("kill", socat.Id.ToString()).WaitForExit();
      socat.WaitForExit();
      File.Delete(Port);
    }

    /// <summary>
    /// pkill -P signals only processes whose parent is socat, so the mono child is stopped or
    /// continued while socat and the port stay up.
    /// </summary>
    private void Signal(string signal) => Process.Start("pkill", signal + " -P " + socat.Id).WaitForExit();
  }
}
