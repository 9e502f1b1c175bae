/// <summary>
/// Resources "Prefabs/MJPUI" 中的麻将预设: 根, PANEL, PAI/SHOU, PAI/VERTICAL, PAI/LEFT, PAI/RIGHT, PAI/COUNT/SHOU, PAI/COUNT/PG
/// </summary>
public enum MJPUIPreName
{
    /// <summary>
    /// Values follow the prefab order in the summary; ALL is the root.
    /// </summary>
    ALL,
    PANEL,
    PAI_SHOU,
    PAI_VERTICAL,
    PAI_LEFT,
    PAI_RIGHT,
    PAI_COUNT_SHOU,
    PAI_COUNT_PG,
}
