using UnityEngine;

public class GUIManager : MonoBehaviour {
    //Base Resolution
    protected float bwidth;
    protected float bheight;

    //Scale a Rectangle from the Base Resolution to the Screen
    protected void Calcule(ref GUIDefiner definer) {
        definer.rect = new Rect(definer.rect.x * Screen.width / bwidth, definer.rect.y * Screen.height / bheight,
                                definer.rect.width * Screen.width / bwidth, definer.rect.height * Screen.height / bheight);
    }
}
