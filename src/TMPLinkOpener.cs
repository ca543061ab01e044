using TMPro;
using UnityEngine;

/// <summary>
/// Opens the clicked link; IDs without http or https are taken relative to the server base domain.
/// </summary>
public class TMPLinkOpener : TMPTextAnchorHandler
{
	protected override void OnAnchorClicked()
	{
		var info    = text.textInfo.linkInfo[anchorIndex];
		var linkURL = GetLinkURL(info);
		
		Debug.LogFormat("OnPointerClick {0}", info.GetLinkID());
		
		UrlHandler.OpenURL(linkURL);
	}
	
	string GetLinkURL(TMP_LinkInfo linkInfo)
	{
		var url = string.Empty;
		// "docs/a" becomes BaseDomain + "/docs/a"; full URLs pass through as they are.
		if (linkInfo.GetLinkID().StartsWith("http://") || linkInfo.GetLinkID().StartsWith("https://"))
			url = linkInfo.GetLinkID();
		else
			url = ServerControl.BaseDomain + "/" + linkInfo.GetLinkID();
		
		return url;
	}
}
