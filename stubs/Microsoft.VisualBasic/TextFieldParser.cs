// Remplaçant minimal de Microsoft.VisualBasic.FileIO.TextFieldParser : le Mono de Debian
// n'a pas Microsoft.VisualBasic et le paquet NuGet n'a pas FileIO. Seuls les membres
// appelés par Velrotor : lecture ligne à ligne, champs séparés par les délimiteurs,
// lignes vides sautées comme l'original.
using System;
using System.IO;

namespace Microsoft.VisualBasic.FileIO
{
  public enum FieldType
  {
    Delimited
  }

  public class TextFieldParser : IDisposable
  {
    private readonly StreamReader reader;
    private string[] delimiters = { "," };

    public TextFieldParser(string path)
    {
      reader = new StreamReader(path);
    }

    public FieldType TextFieldType { get; set; }

    public bool EndOfData
    {
      get
      {
        while (reader.Peek() == '\r' || reader.Peek() == '\n')
          reader.Read();
        return reader.EndOfStream;
      }
    }

    public void SetDelimiters(params string[] delimiters)
    {
      this.delimiters = delimiters;
    }

    public string[] ReadFields()
    {
      // Plain split: unlike the library, quoted fields are not honoured and spaces around fields
      // are not trimmed.
      return EndOfData ? null : reader.ReadLine().Split(delimiters, StringSplitOptions.None);
    }

    public void Dispose()
    {
      reader.Dispose();
    }
  }
}
