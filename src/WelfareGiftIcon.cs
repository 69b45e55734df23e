/*
 * Shows a welfare gift tier. It rebuilds one cloned item icon per item, shows the score progress,
 * and marks the tier done when the current score reaches the total.
 */
using UnityEngine;
using System.Collections.Generic;

public class WelfareGiftIcon : MonoBehaviour
{
    public UILabel label_score_total;
    public UILabel label_score_now;
	public ClientItemIcon icon_model;
	public GameObject obj_done;

	private PayTemplate mPayTemplate;
	private List<ClientItemIcon> icons = new List<ClientItemIcon>();

    // Use this for initialization
    void Start()
    {		
    }

	public void Init(List<Item> items, int score_total, int score_now)
	{
		GameGui.ClearChildren(icons);

		// The model only serves as a clone source, so it stays hidden.
		icon_model.gameObject.SetActive(false);

		foreach(Item item in items)
		{
			ClientItemIcon icon = GameGui.CloneChildren<ClientItemIcon>(icon_model);
			icon.Init(item, null);

			icons.Add(icon);
		}

        label_score_total.text = Localization.Get("welfare_score_total", score_total + string.Empty);
        // For example, 30 of 50 reads "30/50", and the done marker appears from 50/50 upward.
        label_score_now.text = score_now + "/" + score_total;
		obj_done.SetActive(score_now >= score_total);
	}
}
