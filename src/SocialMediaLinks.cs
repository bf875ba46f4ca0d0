/*
 * Editable set of link strings. OnValidate renames the asset object to the LinkCollection value
 * whenever it is edited in the editor.
 */
using UnityEngine;

public class SocialMediaLinks : ScriptableObject
{
    public string LinkCollection;
    public string LinkNewsletter;
    public string LinkFacebook;
    public string LinkTwitter;
    public string LinkInstagram;
    public string LinkYoutube;
    public string LinkTwitch;
    public string LinkDiscord;

    private void OnValidate()
    {
        name = LinkCollection;
    }
}
