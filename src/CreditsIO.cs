/*
 * Reads the credits text resource and turns each tagged line into a CreditsElement. Any exception
 * while loading or parsing is logged and an empty list is returned, so callers get a list in every
 * case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CreditsIO
{
    private const string filePath = "Text/Credits";

    public static List<CreditsElement> LoadAndParse()
    {
        try
        {
            return InternalLoadAndParse();
        }
        catch (Exception e)
        {
            Debug.LogError("Error while loading / parsing the credits file");
            Debug.LogError(e.ToString());
        }

        return new List<CreditsElement>();
    }

    private static List<CreditsElement> InternalLoadAndParse()
    {
        var elements = new List<CreditsElement>();

        // If the resource is missing, "as" yields null and reading text throws; LoadAndParse
        // catches that.
        var asset = Resources.Load(filePath) as TextAsset;
        var txt = asset.text;
        // Splits on '\n' only, so any '\r' stays at the end of the content.
        var lines = txt.Split('\n');

        foreach (var line in lines)
        {
            // Lines of three characters or fewer, blank ones included, are skipped; the first
            // three characters are taken as the tag prefix, so "#h Team" gives "Team".
            if (line.Length > 3)
            {
                var content = line.Substring(3);
                // Contains looks anywhere in the line, and tags are tried in the order c, h, b, i;
                // lines with no tag are dropped.
                if (line.Contains("#c"))
                    elements.Add(new CreditsElement(CreditsElement.ECreditsElementType.Category, content));
                else if (line.Contains("#h"))
                    elements.Add(new CreditsElement(CreditsElement.ECreditsElementType.Headline, content));
                else if (line.Contains("#b"))
                    elements.Add(new CreditsElement(CreditsElement.ECreditsElementType.Body, content));
                else if (line.Contains("#i"))
                    elements.Add(new CreditsElement(CreditsElement.ECreditsElementType.Image, content));
            }
        }

        return elements;
    }
}
