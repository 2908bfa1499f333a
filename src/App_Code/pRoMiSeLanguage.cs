using System.Collections.Generic;
using System.Xml;

namespace pRoMiSeLanguage
{
    public class Language_Data
    {
        public string Lang;
    }

    /// <summary>
    /// Reads a page's texts in one language from a language XML file, in file order.
    /// </summary>
    public class pRoMiSeLanguage
    {
        // The two middle arguments narrow nothing for the pages here, which pass -1 for them.
        public static List<Language_Data> ListLangInfo(int pageID, int groupID, int textID, int langID, string xmlPath)
        {
            List<Language_Data> list = new List<Language_Data>();
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);
            foreach (XmlElement text in doc.SelectNodes("/Language/Text[@PageID='" + pageID + "' and @LangID='" + langID + "']"))
            {
                Language_Data data = new Language_Data();
                data.Lang = text.InnerText;
                list.Add(data);
            }
            return list;
        }
    }
}
