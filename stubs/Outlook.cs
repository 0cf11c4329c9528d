// Stand-in for Microsoft Outlook's interop assembly: Office is a host program that can't be had
// here. It holds only the members Hermes calls, and keeps the recipients it is given.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0
    }

    public enum OlMailRecipientType
    {
        olBCC = 3
    }

    public class Application
    {
        public MailItem CreateItem(OlItemType itemType)
        {
            return new MailItem();
        }
    }

    public class MailItem
    {
        public Recipients Recipients { get; } = new Recipients();

        public void Display(object modal = null)
        {
        }
    }

    public class Recipients : List<Recipient>
    {
        public Recipient Add(string name)
        {
            Recipient recipient = new Recipient(name);
            base.Add(recipient);
            return recipient;
        }

        /// <summary>
        /// There is no address book to look the names up in, so every recipient stands as given.
        /// </summary>
        public bool ResolveAll()
        {
            return true;
        }
    }

    public class Recipient
    {
        public Recipient(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public int Type { get; set; }
    }
}
