// Stand-in du boîtier Sysaria (un appareil) : pas son firmware, un petit programme qui répond
// au protocole série du boîtier sur l'entrée et la sortie standard, relié à un pseudo-port par socat :
//   socat pty,raw,echo=0,link=/dev/ttyUSB0 exec:"mono SysariaBox.exe mesures.csv"
// Ses relevés viennent du fichier csv nommé en argument (entête puis lignes de 13 champs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SysariaBox
{
  static class Program
  {
    // capacité de la mémoire de log, en lignes (un jour à 120 s la ligne)
    const int LogCapacity = 720;

    const string Setup = "{\"adresseAmbiance\":\"28-00000a1b2c01\",\"adressePrimaire\":\"28-00000a1b2c02\",\"adresseSecondaire\":\"28-00000a1b2c03\","
      + "\"adresseAraignee\":\"28-00000a1b2c04\",\"calibrationAmbiance\":\"0.0\",\"calibrationPrimaire\":\"-0.2\",\"calibrationSecondaire\":\"0.1\","
      + "\"calibrationAraignee\":\"0.0\",\"useVentilation\":true,\"useChauffageSecondaire\":true,\"useChauffageCorrecteur\":false,"
      + "\"luminositeLed\":40,\"delaiReleve\":10,\"seuilVentilation\":2,\"seuilChauffageSecondaire\":3,"
      + "\"modeVentilation\":\"auto\",\"modeChauffageSecondaire\":\"manuel\",\"modeChauffageCorrecteur\":\"auto\"}";

    static string header;
    static List<string[]> lines;
    static int sample, current, values;

    static void Main(string[] args)
    {
      string[] file = File.ReadAllLines(args[0]).Where(l => l.Trim() != "").ToArray();
      header = file[0];
      lines = file.Skip(1).Select(l => l.Split(',')).ToList();

      Stream input = Console.OpenStandardInput(), output = Console.OpenStandardOutput();
      var command = new StringBuilder();
      int b;
      while ((b = input.ReadByte()) >= 0)
      {
        if (b != '#')
        {
          command.Append((char)b);
          continue;
        }
        string answer = Answer(command.ToString().Trim());
        command.Clear();
        if (answer != null)
        {
          byte[] bytes = Encoding.UTF8.GetBytes(answer + "#");
          output.Write(bytes, 0, bytes.Length);
          output.Flush();
        }
      }
    }

    static string Answer(string command)
    {
      switch (command)
      {
        case "CONNECTED": return "CONNECTEDOK";
        case "GETVALUE": return Value();
        case "GETSTATE":
          string[] line = lines[current];
          return Json("etatModeVentilation", Setting("modeVentilation"), "etatModeChauffageSecondaire", Setting("modeChauffageSecondaire"),
            "etatModeChauffageCorrecteur", Setting("modeChauffageCorrecteur"), "etatVentilation", line[11], "etatChauffageSecondaire", line[10], "etatChauffageCorrecteur", line[12]);
        case "GETSETUP": return Setup;
        case "GETLOGSIZE": return Math.Min(100, lines.Count * 100 / LogCapacity).ToString();
        case "RESETCSVSAMPLE": sample = 0; return null;
        case "GETCSVSIZE":
        case "GETLOGREADY": return lines.Count.ToString();
        case "GETCSVHEADER": return header + "\n";
        case "GETCSVSAMPLE": return Sample(0);
        case "GETLOGSAMPLE": return Sample(1);
        default: return null;
      }
    }

    // la ligne suivante des relevés, avec ses écarts à la précédente
    static string Value()
    {
      string[] before = lines[current];
      current = values++ % lines.Count;
      string[] now = lines[current];
      return Json("tAmbiance", now[1], "tPrimaire", now[2], "tSecondaire", now[3], "tAraignee", now[4], "humidite", now[5],
        "pointRosee", now[7], "pression", now[6], "altitude", now[8], "tension", now[9],
        "deltaTAmbiance", Delta(now, before, 1), "deltaTPrimaire", Delta(now, before, 2), "deltaTSecondaire", Delta(now, before, 3),
        "deltaTAraignee", Delta(now, before, 4), "deltaPression", Delta(now, before, 6), "deltaRosee", Delta(now, before, 7),
        "deltaHumidite", Delta(now, before, 5), "temps", now[0], "tempsRef", before[0]);
    }

    // 10 lignes suivantes, sans les premiers champs (le log n'a pas temps(sec))
    static string Sample(int skip)
    {
      List<string[]> next = lines.Skip(sample).Take(10).ToList();
      sample += next.Count;
      return string.Concat(next.Select(l => string.Join(",", l.Skip(skip)) + "\n"));
    }

    static string Delta(string[] now, string[] before, int field)
    {
      // un capteur absent lit "nan" : l'écart aussi
      double delta = Number(now[field]) - Number(before[field]);
      return double.IsNaN(delta) ? "nan" : delta.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static double Number(string text)
    {
      return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : double.NaN;
    }

    static string Setting(string name)
    {
      int start = Setup.IndexOf("\"" + name + "\":\"") + name.Length + 4;
      return Setup.Substring(start, Setup.IndexOf('"', start) - start);
    }

    static string Json(params string[] pairs)
    {
      var members = new List<string>();
      for (int i = 0; i < pairs.Length; i += 2)
        members.Add("\"" + pairs[i] + "\":\"" + pairs[i + 1] + "\"");
      return "{" + string.Join(",", members) + "}";
    }
  }
}
