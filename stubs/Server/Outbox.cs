// Stand-in for the backend's outgoing mail: every message is written as a folder in the outbox
// (message.txt plus its attachments) for the user to read; nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ValviRa.Server
{
    /// <summary>One message read back from the outbox.</summary>
    public class OutboxMail
    {
        public string Folder { get; set; }
        public string Kind { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        /// <summary>Attachment file name to its text.</summary>
        public Dictionary<string, string> Attachments { get; set; } = new Dictionary<string, string>();
    }

    internal class Outbox
    {
        readonly object gate = new object();
        int sequence;

        public Outbox(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            sequence = Directory.GetDirectories(folder).Length;
        }

        public string Folder { get; }

        public void Send(string kind, string to, string subject, string body, IDictionary<string, string> attachments = null)
        {
            lock (gate)
            {
                sequence++;
                var dir = Path.Combine(Folder, $"{sequence:D4}-{kind}");
                Directory.CreateDirectory(dir);
                foreach (var attachment in attachments ?? new Dictionary<string, string>())
                {
                    File.WriteAllText(Path.Combine(dir, attachment.Key), attachment.Value);
                }
                var names = attachments == null || attachments.Count == 0 ? "" : $"Attachments: {string.Join(", ", attachments.Keys)}\n";
                File.WriteAllText(Path.Combine(dir, "message.txt"),
                    $"To: {to}\nSubject: {subject}\nDate: {DateTimeOffset.UtcNow:u}\n{names}\n{body}\n");
            }
        }

        public IReadOnlyList<OutboxMail> Read()
        {
            lock (gate)
            {
                var mails = new List<OutboxMail>();
                foreach (var dir in Directory.GetDirectories(Folder).OrderBy(d => d, StringComparer.Ordinal))
                {
                    var lines = File.ReadAllLines(Path.Combine(dir, "message.txt"));
                    var blank = Array.IndexOf(lines, "");
                    var headers = lines.Take(blank).Select(l => l.Split(": ", 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
                    var name = Path.GetFileName(dir);
                    mails.Add(new OutboxMail
                    {
                        Folder = dir,
                        Kind = name.Substring(name.IndexOf('-') + 1),
                        To = headers.GetValueOrDefault("To"),
                        Subject = headers.GetValueOrDefault("Subject"),
                        Body = string.Join("\n", lines.Skip(blank + 1)),
                        Attachments = Directory.GetFiles(dir).Where(f => Path.GetFileName(f) != "message.txt")
                            .ToDictionary(Path.GetFileName, File.ReadAllText),
                    });
                }
                return mails;
            }
        }
    }
}
