/// <summary>
/// Called when a purchase has been paid, with the pay template id.
/// </summary>
public delegate void OnPayed(int payTemplateId);
