/*
 * Switches which sliding panel is on screen. Awake appends the connection panel so it gets the
 * same initial placement: Panels[0] active at y 0 and the rest inactive below the screen. It then
 * removes that panel again, so the indices raised by SpaceStation.OnIndexChanged address only the
 * regular panels. Each switch hides the current panel and shows the next, and ShowConnectUI puts
 * the connection panel in between.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelNavigator : MonoBehaviour
{
    public ConnectionUI ConnectionPanel;
    public List<BasePanel> Panels;

    private BasePanel currentPanel;

    private SpaceStation spaceStation;
    private float scaleFactor;

    public void Awake()
    {
        scaleFactor = GetComponent<Canvas>().scaleFactor;

        Panels.Add(ConnectionPanel);
        for (int i = 0; i < Panels.Count; i++)
        {
            GameObject panelObj = Panels[i].gameObject;

            panelObj.SetActive(i == 0);
            if (i == 0)
            {
                // set first as visible (for editing purpose)
                Vector3 temp = panelObj.transform.position;
                temp.y = 0;
                panelObj.transform.position = temp;

            }
            else
            {
                // set all others below screen
                float height = panelObj.GetComponent<RectTransform>().rect.height * scaleFactor;
                Vector3 temp = panelObj.transform.position;
                temp.y = -height;
                panelObj.transform.position = temp;
            }
        }
        currentPanel = Panels[0];

        spaceStation = FindObjectOfType<SpaceStation>();
        spaceStation.OnIndexChanged += UpdatePanel;

        Panels.Remove(ConnectionPanel);
    }

    public void OnDestroy()
    {
        spaceStation.OnIndexChanged -= UpdatePanel;
    }

    public void UpdatePanel(int index)
    {
        currentPanel.Hide();
        ShowPanel(Panels[index]);
    }

    public void ShowPanel(BasePanel panel)
    {
        currentPanel = panel;
        panel.Show();
    }

    public void ShowConnectUI()
    {
        currentPanel.Hide();
        currentPanel = ConnectionPanel;

        currentPanel.Show();
    }
}
