// Stand-in for the UI Extensions TextPic text: links written as <a href=NAME>label</a> are clicked by name from the host.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        [Serializable]
        public class HrefClickEvent : UnityEvent<string>
        {
        }

        // The href value may be bare, or in double or single quotes.
        static readonly Regex s_Link = new Regex("<a\\s+href\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))\\s*>(.*?)</a>",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public HrefClickEvent onHrefClick = new HrefClickEvent();

        public List<string> HrefNames()
        {
            List<string> names = new List<string>();
            foreach (Match m in s_Link.Matches(text))
            {
                names.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            }
            return names;
        }

        // No renderer finds the link under a pointer here, so the host clicks a link by its href; only a showing text takes clicks.
        public bool ClickHref(string hrefName)
        {
            if (!isActiveAndEnabled || !HrefNames().Contains(hrefName))
            {
                return false;
            }
            onHrefClick.Invoke(hrefName);
            return true;
        }
    }
}
