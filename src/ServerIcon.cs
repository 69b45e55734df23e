using UnityEngine;

/// <summary>
/// One entry of the loading screen's server list: shows the server's name and state, and picks
/// that server when clicked.
/// </summary>
public class ServerIcon : MonoBehaviour
{
    public UILabel m_label_name;
    public UISprite m_sprite_status;
    public UIButton m_button;

    public ServerInfo m_server_info;

    /// <summary>
    /// Shows a server of the list; status 3 is open, anything else is shown as maintenance.
    /// </summary>
    public void Init(ServerInfo info)
    {
        m_server_info = info;
        if (m_label_name != null)
        {
            m_label_name.text = info.name;
        }
        if (m_sprite_status != null)
        {
            m_sprite_status.spriteName = info.status == 3 ? "ServerOpen" : "ServerMaintain";
        }
        if (m_button != null)
        {
            m_button.onClick.Clear();
            m_button.onClick.Add(new EventDelegate(OnClick));
        }
    }

    private void OnClick()
    {
        LoadingController loading = GetComponentInParent<LoadingController>();
        if (loading == null)
        {
            loading = GameApp.GameGui.LoadingController;
        }
        if (loading != null)
        {
            loading.ChoiseServer(m_server_info);
            loading.m_obj_server_list.SetActive(false);
        }
    }
}
