using UnityEngine;

//Serialize for Inspectors
[System.Serializable]
public struct GUIDefiner {
    public enum GUIS {
        DEFAULT
    }
    
    public Rect rect;
    public Texture texture;
    
    public void DrawTexture(GUIS guis) {
        GUI.DrawTexture(rect, texture);
    }
    
    public void DrawText(GUIS guis, string text) {
        GUI.Label(rect, text);
    }
    
    //Draw and Return if Pressed, Screen Touches Count y from the Bottom
    public bool DrawButton(GUIS guis) {
        GUI.DrawTexture(rect, texture);
        return InputManager.Instance.GetTouchOn(new Rect(rect.x, Screen.height - rect.yMax, rect.width, rect.height));
    }
}
