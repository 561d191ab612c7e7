/*
 * Downloads a feed, checks that its root is rss or feed, and reads it aloud. Each item or entry
 * title is logged with a running number and spoken along with its description. Parser state lives
 * in static fields that each call overwrites. A failed request or parse instead speaks and logs a
 * line chosen by random.generate from TTSsys[5], and reading is skipped.
 */
using System;
using System.Net;
using System.Xml;
using ComDevLib;

namespace WebComDev
{
    class RSSparser
    {
        private static HttpWebRequest request;
        private static HttpWebResponse response;
        private static XmlTextReader Reader;
        private static XmlDocument Document;
        private static XmlNode Rss, Channel, Item;
        private static Boolean error;

        public static void Read(String URL)
        {
            try
            {
                error = false;
                request = WebRequest.Create(URL) as HttpWebRequest;
                // Five-second limit on the request.
                request.Timeout = 5000;
                response = request.GetResponse() as HttpWebResponse;
                Reader = new XmlTextReader(response.GetResponseStream());
                // A null resolver keeps the reader from fetching external DTDs or entities.
                Reader.XmlResolver = null;
                Document = new XmlDocument();
                Document.Load(Reader);
                // Any other root element is handled by the catch below like a network failure.
                if (Document.DocumentElement.Name != "rss" && Document.DocumentElement.Name != "feed") throw new XmlException("Not a feed");
            }
            catch
            {
                // Every exception lands here, including timeouts and the root check, and setting
                // error skips the reading part.
                error = true;
                String text = random.generate(Sett.getSettings.TTSsys[5], "", "");
                logs.addSting(text + " (" + URL + ")", 4);
                TTS.say(text, false);
            }
            finally
            {
                // Runs after success and failure alike; the null checks cover a failure before
                // either object was assigned.
                if (Reader != null) Reader.Close();
                if (response != null) response.Close();
            }

            if (!error)
            {
                int RssCounter;
                // Keeps the last top-level node named rss or feed.
                for (RssCounter = 0; RssCounter < Document.ChildNodes.Count; RssCounter++)
                {
                    if (Document.ChildNodes[RssCounter].Name == "rss" || Document.ChildNodes[RssCounter].Name == "feed")
                    {
                        Rss = Document.ChildNodes[RssCounter];
                    }
                }

                int ChannelCounter;
                // An RSS root keeps its channel element as Channel. For each entry child, Channel
                // becomes that entry, and its title and summary are spoken at once.
                for (ChannelCounter = 0; ChannelCounter < Rss.ChildNodes.Count; ChannelCounter++)
                {
                    if (Rss.ChildNodes[ChannelCounter].Name == "channel")
                    {
                        Channel = Rss.ChildNodes[ChannelCounter];
                    }

                    if (Rss.ChildNodes[ChannelCounter].Name == "entry")
                    {
                        Channel = Rss.ChildNodes[ChannelCounter];
                        TTS.say(Channel["title"].InnerText, false);
                        TTS.say(Channel["summary"].InnerText, false);
                    }
                }

                logs.addSting(Channel["title"].InnerText, 1);

                // The first pass counts item and entry children to size the array; the second pass
                // fills it.
                int length = 0;
                int ItemCounter;
                for (ItemCounter = 0; ItemCounter < Channel.ChildNodes.Count; ItemCounter++)
                {
                    if (Channel.ChildNodes[ItemCounter].Name == "item" || Channel.ChildNodes[ItemCounter].Name == "entry")
                    {
                        length++;
                    }
                }

                // Column 0 holds the title and column 1 the description, which stays null when the
                // item has none.
                String[,] TempItem = new String[length, 2];
                length = 0;

                for (int itemCount = 0; itemCount < Channel.ChildNodes.Count; itemCount++)
                {
                    // The empty catch below skips an item that throws, such as one without a
                    // title, and moves on without advancing length.
                    try
                    {
                        if (Channel.ChildNodes[itemCount].Name == "item" || Channel.ChildNodes[itemCount].Name == "entry")
                        {
                            Item = Channel.ChildNodes[itemCount];

                            TempItem[length, 0] = Item["title"].InnerText;
                            if (Item["description"] != null) TempItem[length, 1] = Item["description"].InnerText;

                            // Numbering starts at 1, so the third item read is logged as "3."
                            // followed by its title.
                            logs.addSting((length + 1) + "." + TempItem[length, 0], 0);
                            TTS.say((length + 1) + ". " + TempItem[length, 0], false);
                            TTS.say(TempItem[length, 1], false);

                            length++;
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
