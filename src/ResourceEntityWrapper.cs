/*
 * Holds the four resource counters of one profile entity. The constructor parses them from a
 * service response, Add applies deltas, and ToJSON writes them back in the same keyed shape for
 * upload. Revision and EntityID are what an update needs.
 */
using UnityEngine;

public class ResourceEntityWrapper
{
    /// <summary>
    /// Each resource is read and written under its id as a string key.
    /// </summary>
    private const int iridiumGUID = 2001399;
    private const int nanotubesGUID = 6000480;
    private const int chemicalsGUID = 6000482;
    private const int magnetideGUID = 6000484;

    private int iridium;
    private int nanotubes;
    private int chemicals;
    private int magnetide;

    public ResourceEntityWrapper(string json)
    {
        Debug.Log("json to parse: " + json);
        JSONObject jo = new JSONObject(json, -2, false, false);

        // An empty entities list leaves all four counters at 0, so a later Add gives exactly the
        // amounts added.
        if (jo["entities"].Count == 0)
        {
            IsEmpty = true;
        }
        else
        {
            IsEmpty = false;
            // Only the first entity is read; any others in the response are ignored.
            Revision = (int)jo["entities"][0]["revision"].n;
            EntityID = jo["entities"][0]["entityId"].str;

            JSONObject resources = jo["entities"][0]["obj"]["resources"];

            iridium = (int)resources[iridiumGUID.ToString()].n;
            nanotubes = (int)resources[nanotubesGUID.ToString()].n;
            chemicals = (int)resources[chemicalsGUID.ToString()].n;
            magnetide = (int)resources[magnetideGUID.ToString()].n;
        }
    }

    public bool IsEmpty { get; private set; }
    public int Revision { get; private set; }
    public string EntityID { get; private set; }

    /// <summary>
    /// Adds to the current values; for example, a stored iridium of 5 after Add(3, ...) becomes 8,
    /// and a negative argument subtracts.
    /// </summary>
    public void Add(int iridium, int nanotubes, int chemicals, int magnetide)
    {
        this.iridium += iridium;
        this.nanotubes += nanotubes;
        this.chemicals += chemicals;
        this.magnetide += magnetide;
    }

    public JSONObject ToJSON()
    {
        JSONObject jo = new JSONObject();
        jo.AddField("resources", new JSONObject());

        jo["resources"].AddField(iridiumGUID.ToString(), iridium);
        jo["resources"].AddField(nanotubesGUID.ToString(), nanotubes);
        jo["resources"].AddField(chemicalsGUID.ToString(), chemicals);
        jo["resources"].AddField(magnetideGUID.ToString(), magnetide);

        return jo;
    }

    public override string ToString()
    {
        return ToJSON().ToString();
    }
}
