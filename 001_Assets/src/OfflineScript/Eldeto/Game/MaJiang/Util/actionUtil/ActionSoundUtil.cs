/*
 * Builds sound ids as dash-separated number strings and plays them through SoundManager. Voice
 * lines depend on whether the acting seat is the local seat and on that player's Sex flag, while
 * effects use a fixed prefix.
 */
using System;
using Eldeto.Game.MaJiang.Base;

/// <summary>
/// 麻将声音工具类
/// </summary>
public class ActionSoundUtil
{
    public enum AudioType
    {
        peng = 2, gang, hu, zimo, dice = 8
    }

    public enum AudioEffectType
    {
        peng = 1, gang, hu, zimo, pig = 10
    }

    public static void playSound(AudioType type, SitDirection DstTurn) {
        // The id has the form type-seat-sex-0, so gang (3) played by the local seat for a player
        // whose Sex is true gives "3-0-1-0".
        String audioId = ((int)type).ToString() + "-";

        audioId += (DstTurn == GamingData.CurrentIdx) ? "0-" : "1-";
        audioId += GamingData.CardPlayers[(byte)DstTurn].Sex ? "1-" : "0-";
        audioId += "0";
        if (type == AudioType.dice)
        {
            // Dice skips the id built above and always plays one fixed effect id.
            SoundManager.Play("8-0-0-0", SoundType.EFFECT);
        }
        else
        {
            SoundManager.Play(audioId, SoundType.SPEAK);
        }
    }

    public static void playSoundEffect(AudioEffectType type)
    {
        // Hu (3) gives "11-0-0-3", and pig (10) gives "11-0-0-10".
        String audioId = "11-0-0-"+(int)type;
        SoundManager.Play(audioId, SoundType.EFFECT);
    }

} 
