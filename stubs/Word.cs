// Stand-in for Microsoft Word's interop assembly: Office is a host program that can't be had here.
// It holds only the members Hermes calls, and keeps what it is given.
namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        public Documents Documents { get; } = new Documents();
        public bool Visible { get; set; }
    }

    public class Documents
    {
        public Document Open(string fileName)
        {
            return new Document(fileName);
        }
    }

    public class Document
    {
        public Document(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public MailMerge MailMerge { get; } = new MailMerge();
    }

    public class MailMerge
    {
        public string DataSource { get; private set; }

        public void OpenDataSource(string name, object format = null, object confirmConversions = null, object readOnly = null)
        {
            DataSource = name;
        }
    }
}
