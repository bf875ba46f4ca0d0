/*
 * A UI Button subclass that only adds five serialized Image references and no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartMenuButton : Button {
    [SerializeField] public Image Background;
    [SerializeField] public Image DropShadow;
    [SerializeField] public Image Icon;
    [SerializeField] public Image IconBG;
    [SerializeField] public Image IconTopLight;

}
