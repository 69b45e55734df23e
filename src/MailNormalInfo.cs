using UnityEngine;

/// <summary>
/// Keeps the mail log a mail box row shows, for the row's other parts to read.
/// </summary>
public class MailNormalInfo : MonoBehaviour
{
    public MailLog mMail;
}
