/// <summary> 声音类别: 语音, 音效, 背景音乐 </summary>
public enum SoundType
{
    /// <summary>
    /// Values are positional: SPEAK is 0, and reordering changes them.
    /// </summary>
    SPEAK,
    EFFECT,
    BG
}
