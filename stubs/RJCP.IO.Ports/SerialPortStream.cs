// Remplaçant minimal de RJCP.IO.Ports.SerialPortStream (bibliothèque non servie ici).
// Ouvre le fichier du port (port série ou pseudo-terminal de socat) avec Mono.Posix,
// car le SerialPort de Mono ne sait pas ouvrir un pseudo-terminal ; lecture par poll
// avec ReadTimeout, sans thread de lecture.
using System;
using System.IO;
using System.Text;
using Mono.Unix;
using Mono.Unix.Native;

namespace RJCP.IO.Ports
{
  public class SerialPortStream : IDisposable
  {
    private readonly Decoder decoder = Encoding.UTF8.GetDecoder();
    private readonly StringBuilder received = new StringBuilder();
    private UnixStream stream;
    private int fd = -1;

    /// <summary>La vitesse est celle que socat donne au pseudo-terminal : baud n'est pas appliqué.</summary>
    public SerialPortStream(string port, int baud)
    {
      PortName = port;
    }

    public string PortName { get; }

    /// <summary>Délai de lecture en ms, -1 pour attendre sans fin.</summary>
    public int ReadTimeout { get; set; } = -1;

    public bool IsOpen => stream != null;

    public static string[] GetPortNames() => System.IO.Ports.SerialPort.GetPortNames();

    public void Open()
    {
      // Only the device file is opened: unlike the library's Open, no data bits, parity, stop bits
      // or handshake are set, so the line keeps whatever settings the terminal already has.
      fd = Syscall.open(PortName, OpenFlags.O_RDWR | OpenFlags.O_NOCTTY);
      if (fd < 0)
        throw new IOException("Ouverture du port " + PortName + " impossible : " + Stdlib.GetLastError());
      stream = new UnixStream(fd, true);
    }

    public void Write(string text)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(text);
      stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>Lit jusqu'à value (consommé, non rendu), ou TimeoutException après ReadTimeout.</summary>
    public string ReadTo(string value)
    {
      int start = Environment.TickCount;
      int found;
      while ((found = received.ToString().IndexOf(value, StringComparison.Ordinal)) < 0)
      {
        int left = ReadTimeout < 0 ? -1 : Math.Max(0, ReadTimeout - (Environment.TickCount - start));
        if (!Receive(left))
          throw new TimeoutException("Pas de réponse sur " + PortName + " après " + ReadTimeout + " ms");
      }
      string text = received.ToString(0, found);
      received.Remove(0, found + value.Length);
      return text;
    }

    public void DiscardInBuffer()
    {
      while (Receive(0)) { }
      received.Clear();
    }

    public void Close()
    {
      stream?.Close();
      stream = null;
      received.Clear();
    }

    public void Dispose() => Close();

    // Attend des octets au plus timeout ms ; faux si rien n'est arrivé.
    private bool Receive(int timeout)
    {
      var fds = new[] { new Pollfd { fd = fd, events = PollEvents.POLLIN } };
      if (Syscall.poll(fds, timeout) <= 0)
        return false;
      var bytes = new byte[4096];
      int count = stream.Read(bytes, 0, bytes.Length);
      if (count == 0)
        throw new EndOfStreamException("Le port " + PortName + " est fermé");
      var chars = new char[count];
      received.Append(chars, 0, decoder.GetChars(bytes, 0, count, chars, 0));
      return true;
    }
  }
}
