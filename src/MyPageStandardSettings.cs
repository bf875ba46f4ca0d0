/*
 * Stores nine MyPageView.CustomWindows values, one per numbered slot, as an asset created from the
 * editor menu; it carries no logic, so readers take the fields directly.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MyPageSettings", menuName = "Anstoss/MyPage/Settings")]
public class MyPageStandardSettings : ScriptableObject
{
    public MyPageView.CustomWindows FirstWindow;

    public MyPageView.CustomWindows SecondWindow;

    public MyPageView.CustomWindows ThirdWindow;

    public MyPageView.CustomWindows FourthWindow;

    public MyPageView.CustomWindows FifthWindow;

    public MyPageView.CustomWindows SixthWindow;

    public MyPageView.CustomWindows SeventhWindow;

    public MyPageView.CustomWindows EigthWindow;

    public MyPageView.CustomWindows NinthWindow;
}
