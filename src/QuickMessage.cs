/*
 * Draws a short immediate-mode GUI label that rises and fades over two seconds. Show attaches a
 * new instance to the QuickMessages object, so several can live there at once. Update moves and
 * times the message, and OnGUI sizes, clamps and draws it on each GUI pass.
 */
using UnityEngine;

public class QuickMessage : MonoBehaviour
{
    public Texture2D Icon { get; set; }
    public float X { get; set; }
    public float Y { get; set; }
    public float Width { get; set; }
    public float Height { get; set; }
	public string Text { get; set; }
    public Color Color { get; set; }
	public float Speed { get; set; }
	public float Timer { get; private set; }

	public static QuickMessage Show(int x, int y, string text, Color color, float speed = 300, Texture2D icon = null)
	{
		var quickmessage = GameObject.Find ("QuickMessages").AddComponent (typeof(QuickMessage)) as QuickMessage;
		quickmessage.X = x;
		quickmessage.Y = y;
		quickmessage.Text = text;
		quickmessage.Color = color;
		quickmessage.Speed = speed;
        quickmessage.Icon = icon;

		return quickmessage;
	}

    void Start()
    {
        Timer = 2.0f;
    }

    void Update()
    {
        Timer -= Time.deltaTime;
        // GUI y grows downward, so lowering Y moves the message up, by default 300 pixels a
        // second.
        Y -= Time.deltaTime * Speed;

        if (Timer <= 0)
        {
            // Only this component is removed, not the shared QuickMessages object.
            Destroy(this);
        }
    }
    
	void OnGUI ()
	{
        Width = GUI.skin.label.CalcSize(new GUIContent(Text)).x + 10;
        Height = GUI.skin.label.CalcSize(new GUIContent(Text)).y + 6;
        
        // Timer starts at 2, so the alpha drops below 1 only during the last second.
        GUI.backgroundColor = new Color(0, 0, 0, Timer);
        GUI.contentColor = new Color(Color.r, Color.g, Color.b, Timer);

        float xPosition = X - Width / 2;
        // Keeps the box on screen, e.g. X = 20 with Width 100 gives −30, which is clamped to 0.
        if (xPosition + Width > Screen.width)
        {
            xPosition = Screen.width - Width;
        }
        if (xPosition < 0)
        {
            xPosition = 0;
        }

        if (Icon != null)
        {
            GUI.Box(new Rect(xPosition, Y - Height / 2, Width + 10 + Height, Height), string.Empty);
            GUI.Label(new Rect(xPosition + Height + 5, Y - Height / 2 + 2, Width + 10, Height), Text);
            GUI.DrawTexture(new Rect(xPosition, Y - Height / 2, Height, Height), Icon);
        }
        else
        {
            GUI.Box(new Rect(xPosition, Y - Height / 2, Width + 10, Height), Text);
        }
	}
}
