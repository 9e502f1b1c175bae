/*
 * Turns game events (deal, draw, discard, peng, gang, redraw, showdown) into changes to the
 * per-seat tile lists held by MJPUI.Instance, then re-sorts and re-lays them out and starts the
 * matching MJPUIAnim animation. Data is keyed by SitDirection, while TurnSite converts a seat to
 * its on-screen Orientation; tile faces are kept only for the Self seat, and other seats get Back
 * placeholders. The usual order in an event is to add or remove infos, then Sort and ReFigureAll,
 * then animate, and to refresh rows in the animation callback. Regist must run first so that
 * MJPUIOp has a handle for the gray, focus and select calls.
 */
using System;
using System.Collections.Generic;
using Eldeto.Common;
using Eldeto.Game.MaJiang.Base;
using UnityEngine;
using Eldeto.Common.Network;

/// <summary>
/// 麻将表现层 操作帮助类
/// </summary>
public class MJPUIhelper
{
    /// <summary>
    /// Log file name that every Log call in this class writes to.
    /// </summary>
    public const string LogFileName = "MJPUI";

    /// <summary>
    /// Categories written with each log line; DATA tags the full data snapshot that Log appends
    /// after every entry.
    /// </summary>
    public enum LogTag
    {
        FA,
        MO,
        DA,
        PENG,
        GANG,
        HU,

        GREAY,
        FOCUS,
        DRAW,

        DATA,
    }

    /// <summary>
    /// 绑定代理
    /// </summary>
    /// <param name="handle"></param>
    public static void Regist(MJPUIEventHandle handle)
    {
        // Stored statically on MJPUIOp, so a later Regist replaces the earlier handle.
        MJPUIOp.Handle = handle;
    }

    /// <summary>
    /// 发牌
    /// </summary>
    /// <param name="list"></param>
    public static void Fa( List<MaJiangPai> list )
    {
        string log = string.Empty;

        // Fewer than 3 tiles means a deal of only one or two tiles rather than a full hand; in
        // that mode only the banker gets the second tile, and it is placed as the drawn tile.
        bool isEnd = list.Count < 3;//手牌是否不足牌

        log += "ISEND = " + isEnd;
        // Seats 0 to 3 each walk the same tile list; a new infoList is made on each pass, so each
        // timer closure animates only its own seat's tiles.
        for( int i = 0 ; i < 4 ; i++ )
        {
            log += "|" + MJPUI.TurnSite( (SitDirection)i ) + "[";

            List<MJPUIInfo> infoList = new List<MJPUIInfo>();
            foreach( MaJiangPai pai in list )
            {
                log += pai + "、";

                // Position of the tile in the list, used only in the short-deal case to find the
                // second tile.
                int index = list.IndexOf( pai );

                MJPUIInfo info = new MJPUIInfo();
                info.type = MJPUIType.SHOU;
                if( isEnd )
                {
                    // Example with 2 tiles: non-banker seats stop here and keep only tile 0, and
                    // the banker goes on and gets tile 1 as MO.
                    if( index == 1 && i != (int)GamingData.Banker )
                    {
                        break;
                    }

                    if( index == 1 )
                    {
                        info.type = MJPUIType.MO;
                    }
                }

                info.own = (SitDirection)i;
                // Only the local seat stores real faces; the others store backs so their hands
                // stay hidden.
                if( MJPUI.TurnSite( (SitDirection)i ) == Orientation.Self )
                {
                    info.value = pai;
                }
                else
                {
                    info.value = new MaJiangPai( MaJiangPaiTypes.Back, MaJiangPaiValues.BACK );
                }

                MJPUI.Instance.Add( info );

                infoList.Add( info );
            }

            log += "]";

            TimerHandle ho = new TimerHandle( () => { MJPUIAnim.Instance.FaPai( infoList ); } );
            // Staggers the deal animation by seat: seat 0 starts at once and seat 3 after 0.6
            // seconds.
            Timer.Wait( 0.2f * i, ho );
        }
        Log( LogTag.FA, log, FileLog.FromInfo );
    }

    /// <summary>
    /// 摸牌
    /// </summary>
    /// <param name="mj"></param>
    public static void Mo( SitDirection user, MaJiangPai mj )
    {
        Log( LogTag.MO, "MO START :SITE=" + MJPUI.TurnSite( user ) + ", Value=" + mj, FileLog.FromInfo );
        // The MO list is emptied before the new tile is added, so a seat keeps only the newest
        // drawn tile.
        MJPUI.Instance.Data.Get( user, MJPUIType.MO ).Clear();

        MJPUIInfo info = new MJPUIInfo();
        info.type = MJPUIType.MO;
        info.value = mj;
        info.own = user;
        MJPUI.Instance.Add( info );

        MJPUIAnim.Instance.MoPai( info );
        Log( LogTag.MO, "MO END", FileLog.FromInfo );
    }

    /// <summary>
    /// 打牌
    /// </summary>
    /// <param name="site">放麻将位置</param>
    /// <param name="mj">麻将牌</param>
    /// <param name="obj">牌object</param>
    public static void Da( SitDirection site, MaJiangPai mj, GameObject obj )
    {
        Log( LogTag.DA, "START :SITE=" + MJPUI.TurnSite( site ) + ", Value=" + mj + ",GameObject=" + obj, FileLog.FromInfo );
        List<MJPUIInfo> shouList = MJPUI.Instance.Data.Get( site, MJPUIType.SHOU );
        // A seat with no hand tiles is skipped at once, and no DA entry or END log is written.
        if( shouList.Count == 0 )
        {
            return;
        }

        List<MJPUIInfo> moList = MJPUI.Instance.Data.Get( site, MJPUIType.MO );


        MJPUIInfo daInfo = new MJPUIInfo( new MaJiangPai( mj.MjType, mj.MjValue ), MJPUIType.DA, site );
        // The discard row gets its new tile and is laid out before the hand tile is removed below.
        MJPUI.Instance.Add( daInfo );
        MJPUI.Instance.Update( null, new MJPUIType[] { MJPUIType.DA } );

        MJPUIInfo change = new MJPUIInfo();
        MJPUIInfo shouMo = new MJPUIInfo();

        if( MJPUI.TurnSite( site ) != Orientation.Self )
        {
            // Another seat's hidden tiles carry no faces, so its drawn tile is taken if there is
            // one, or else its last hand tile; the value is replaced with the real discard further
            // down.
            change = moList.Count > 0 ? moList[0] : shouList[shouList.Count - 1];
        }
        else
        {
            // The local player discards the drawn tile when the clicked object is the object of MO
            // slot 0.
            bool isMo = moList.Count > 0 && moList[0].obj == obj;
            // The drawn tile is always moved into the hand here, whichever tile is discarded;
            // shouMo keeps the new hand info so DaPai can animate it.
            shouMo = MoToShou( site );
            // Also taken as the drawn tile when no object was passed and the drawn tile has the
            // same type and value as the discard.
            if( isMo || ( obj == null && shouMo.value != null && shouMo.value.MjType == mj.MjType &&
                          shouMo.value.MjValue == mj.MjValue ) )
            {
                obj = shouMo.obj;
            }

            if( obj != null )
            {
                // The loop has no break, so the last hand entry whose object matches becomes the
                // tile to remove.
                foreach( MJPUIInfo sm in shouList )
                {
                    if( sm.obj != obj )
                    {
                        continue;
                    }

                    change = sm;
                }
            }
            else
            {
                // With no object to match, a bare SHOU template for this seat is passed to Remove.
                change.own = site;
                change.type = MJPUIType.SHOU;
            }
        }
        change.value = new MaJiangPai( mj.MjType, mj.MjValue );
        // Remove returns the info it removed, and that info is handed to the discard animation.
        change = MJPUI.Instance.Remove( change );

        if( MJPUI.TurnSite( site ) == Orientation.Self )
        {
            // Only the local hand is re-sorted and re-laid out before the animation; other seats
            // are redrawn through their own calls.
            MJPUI.Instance.Sort( shouList );
            MJPUI.Instance.ReFigureAll();
        }

        MJPUIAnim.Instance.DaPai( change, shouMo );
        Log( LogTag.DA, "END", FileLog.FromInfo );
    }

    /// <summary>
    /// 碰牌
    /// </summary>
    /// <param name="grab">碰的用户</param>
    /// <param name="play">从哪家碰得</param>
    /// <param name="mj">麻将牌</param>
    public static void Peng( SitDirection grab, SitDirection play, MaJiangPai mj )
    {
        Log( LogTag.PENG, "START :Grab=" + MJPUI.TurnSite( grab ) + ", Play=" + MJPUI.TurnSite( play ) + ",Value=" + mj, FileLog.FromInfo );
        List<MJPUIInfo> shouList = MJPUI.Instance.Data.Get( grab, MJPUIType.SHOU );
        List<MJPUIInfo> animList = new List<MJPUIInfo>();

        // Chooses which of the three meld tiles is marked as coming from the discarding seat; see
        // GetBackIndex.
        int backIndex = GetBackIndex( grab, play, false );
        for( int i = 0 ; i < 3 ; i++ )
        {
            MJPUIInfo info = new MJPUIInfo( new MaJiangPai( mj.MjType, mj.MjValue ), MJPUIType.PENG, grab );
            info.from = i == backIndex ? play : grab;
            MJPUI.Instance.Add( info );
        }

        MJPUIInfo pengInfo = new MJPUIInfo( mj, MJPUIType.SHOU, grab );
        if( MJPUI.TurnSite( grab ) != Orientation.Self )
        {
            pengInfo.value = new MaJiangPai( MaJiangPaiTypes.Back, MaJiangPaiValues.BACK );
        }
        // Two matching tiles leave the claimer's hand (hidden backs for other seats), and the
        // claimed discard supplies the third.
        animList.Add( MJPUI.Instance.Remove( pengInfo ) );
        animList.Add( MJPUI.Instance.Remove( pengInfo ) );

        MJPUIInfo daInfo = new MJPUIInfo( mj, MJPUIType.DA, play );
        // The claimed tile is removed from the discarding seat's DA row.
        MJPUI.Instance.Remove( daInfo );
        MJPUI.Instance.Sort( shouList );
        MJPUI.Instance.ReFigureAll();

        // After the animation, only the discarder's DA row and the claimer's whole view are
        // redrawn.
        MJPUIAnim.Instance.PengGang( animList, () =>
        {
            MJPUI.Instance.Update( new Orientation[] { MJPUI.TurnSite( play ) }, new MJPUIType[] { MJPUIType.DA } );
            MJPUI.Instance.Update( new Orientation[] { MJPUI.TurnSite( grab ) } );
        } );
        Log( LogTag.PENG, "END", FileLog.FromInfo );
    }

    /// <summary>
    /// 杠牌
    /// </summary>
    /// <param name="grab"></param>
    /// <param name="play"></param>
    /// <param name="mj">麻将牌</param>
    /// <param name="type">明杠 暗杠 补杠</param>
    public static void Gang( SitDirection grab, SitDirection play, MaJiangPai mj, PengGangType type )
    {
        Log( LogTag.GANG, "START :Grab=" + MJPUI.TurnSite( grab ) + ", Play=" + MJPUI.TurnSite( play ) + ",Value=" + mj + ",Type=" + type, FileLog.FromInfo );
        // The drawn tile is moved into the hand first, so a kong made with a just-drawn tile can
        // be removed from the hand below.
        MoToShou( grab );
        List<MJPUIInfo> shouList = MJPUI.Instance.Data.Get( grab, MJPUIType.SHOU );
        List<MJPUIInfo> pengList = MJPUI.Instance.Data.Get( grab, MJPUIType.PENG );
        List<MJPUIInfo> animList = new List<MJPUIInfo>();

        //移除手牌
        MJPUIInfo shouInfo = new MJPUIInfo( mj, MJPUIType.SHOU, grab );
        if( MJPUI.TurnSite( grab ) != Orientation.Self )
        {
            shouInfo.value = new MaJiangPai( MaJiangPaiTypes.Back, MaJiangPaiValues.BACK );
        }
        List<MJPUIInfo> newPg = new List<MJPUIInfo>();
        bool isAddGang = false;
        // Builds the four GANG infos in newPg and sets isAddGang so they are added only once.
        MJPUIDelegate add = () =>
        {
            isAddGang = true;
            int backIndex = GetBackIndex( grab, play, true );
            for( int i = 0 ; i < 4 ; i++ )
            {
                MJPUIInfo info = new MJPUIInfo( new MaJiangPai( mj.MjType, mj.MjValue ), MJPUIType.GANG, grab );
                info.from = i == backIndex ? play : grab;
                // For a concealed kong the third tile's from is set to the next seat, (grab + 1) %
                // 4; for example grab 3 gives seat 0.
                if( i == 2 && type == PengGangType.anGang )
                {
                    info.from = (SitDirection)( ( (int)grab + 1 ) % 4 );
                }
                newPg.Add( info );
            }
        };

        // Rebuilds the meld list in order: other melds are kept, the first meld with this tile is
        // replaced in place by the kong, and later matches are dropped.
        foreach( MJPUIInfo pg in pengList )
        {
            if( pg.value.MjType != mj.MjType || pg.value.MjValue != mj.MjValue )
            {
                newPg.Add( pg );
                continue;
            }
            if( isAddGang )
            {
                continue;
            }
            add();
        }
        // With no matching meld, the new kong is appended at the end.
        if( !isAddGang )
        {
            add();
        }
        // Kongs are stored in the PENG list together with pengs, so GANG infos share that slot.
        MJPUI.Instance.Data.Set( grab, MJPUIType.PENG, newPg );
        //移除杠牌家的手牌
        for( int i = 0 ; i < 4 ; i++ )
        {
            // Hand tiles removed per type: buGang removes 1, mingGang 3, and any other type (the
            // concealed kong) 4.
            if( type == PengGangType.buGang && i > 0 )
            {
                continue;
            }
            if( type == PengGangType.mingGang && i > 2 )
            {
                continue;
            }
            animList.Add( MJPUI.Instance.Remove( shouInfo ) );
        }
        //移除打出的牌
        MJPUIInfo daInfo = new MJPUIInfo( mj, MJPUIType.DA, play );
        MJPUI.Instance.Remove( daInfo );

        // The hand is re-sorted and every row re-laid out before the animation, so the animation
        // runs on the final layout.
        MJPUI.Instance.Sort( shouList );
        MJPUI.Instance.ReFigureAll();

        MJPUIAnim.Instance.PengGang( animList, () =>
            {
                MJPUI.Instance.Update( new Orientation[] { MJPUI.TurnSite( play ) }, new MJPUIType[] { MJPUIType.DA } );
                MJPUI.Instance.Update( new Orientation[] { MJPUI.TurnSite( grab ) } );
            } );
        Log( LogTag.GANG, "END", FileLog.FromInfo );
    }

    /// <summary>
    /// 胡
    /// </summary>
    /// <param name="user"></param>
    /// <param name="mj"></param>
    public static void Hu( Orientation user, MaJiangPai mj )
    {
    }
    /// <summary>
    /// 整理牌
    /// </summary>
    /// <param name="handle"></param>
    public static void Tidy( MJPUIDelegate handle )
    {
        // Hands the callback to the sorting animation.
        MJPUIAnim.Instance.LiPai( handle );
    }

    /// <summary>
    /// 置灰牌
    /// </summary>
    /// <param name="list"></param>
    public static void Gray( List<MaJiangPai> list )
    {
        // The second argument is false for graying and true for ungraying; UnGray passes true.
        MJPUIOp.Gray( list, false );
    }

    /// <summary>
    /// 去反置灰牌
    /// </summary>
    /// <param name="list"></param>
    public static void UnGray( List<MaJiangPai> list )
    {
        MJPUIOp.Gray( list, true );
    }

    /// <summary>
    /// 取消选中牌的状态
    /// </summary>
    /// <returns></returns>
    public static void UnSelect()
    {
        MJPUIOp.UnSelect();
    }

    /// <summary>
    /// 设置牌为选中状态
    /// </summary>
    /// <param name="mj"></param>
    /// <returns></returns>
    public static int Focus( MaJiangPai mj )
    {
        // Returns the int that MJPUIOp.Focus gives for the chosen tile.
        return MJPUIOp.Focus( mj );
    }

    /// <summary>
    /// 谈完后设置位置
    /// </summary>
    public static void DrawEnd( )
    {
        // Holds each SHOU config's size so the temporary showdown size can be undone after layout.
        Dictionary<MJPUIConf, Vector2> keyValue = new Dictionary<MJPUIConf, Vector2>();
        for( int i = 0 ; i < 4 ; i++ )
        {
            Orientation o = (Orientation)i;
            SitDirection s = MJPUI.TurnSite( o );
            MJPUIConf conf = MJPUIConf.Get( o, MJPUIType.SHOU );
            keyValue[conf] = conf.size;
            if( o == Orientation.Left || o == Orientation.Right )
            {
                // Side seats have their hand tile size set to 36 by 32 only for this redraw.
                conf.size = new Vector2( 36, 32 );
            }

            List<MJPUIInfo> shouList = MJPUI.Instance.Data.Get( s, MJPUIType.SHOU );
            shouList.Clear();

            // Hands are rebuilt from the game data with real faces for every seat, unlike
            // DrawUpdate, which hides the other seats' faces.
            foreach( MaJiangPai mj in GamingData.CardPlayers[(int)s].pai.shouzhong.MjList )
            {
                MJPUIInfo info = new MJPUIInfo( mj, MJPUIType.SHOU, s );
                MJPUI.Instance.Add( info );
            }
        }
        // The layout runs while the temporary sizes are in force; the loop after it sets the saved
        // sizes back.
        MJPUI.Instance.Update();
        foreach( MJPUIConf conf in keyValue.Keys )
        {
            conf.size = keyValue[conf];
        }
    }

    /// <summary>
    /// 摊牌后绘制桌面的牌
    /// </summary>
    /// <param name="site"></param>
    /// <param name="parent"></param>
    public static void DrawCount( SitDirection site, Transform parent )
    {
        List<MJPUIInfo> shouList = MJPUI.Instance.Data.Get( site, MJPUIType.SHOU );
        List<MJPUIInfo> pgList = MJPUI.Instance.Data.Get( site, MJPUIType.PENG );

        Orientation dir = MJPUI.TurnSite( site );
        // The PENG, GANG and SHOU configs for this seat are swapped for the count layout before
        // positions are computed, then restored to the initial configs at the end.
        MJPUIConf.Set( dir, MJPUIType.PENG, MJPUIConf.CountConfig( MJPUIType.PENG ) );
        MJPUIConf.Set( dir, MJPUIType.GANG, MJPUIConf.CountConfig( MJPUIType.GANG ) );

        MJPUIConf.Set( dir, MJPUIType.SHOU, MJPUIConf.CountConfig( MJPUIType.SHOU ) );


        // Recomputes every info's postion with the count configs; DrawInPanel then reads those
        // positions.
        MJPUI.Instance.ReFigureAll();

        foreach( MJPUIInfo info in pgList )
        {
            DrawInPanel( info, parent );
        }
        foreach( MJPUIInfo info in shouList )
        {
            GameObject obj = DrawInPanel( info, parent );
            // Hand tiles are shifted past the last meld tile's position plus 50 on x, so they sit
            // to the right of the melds.
            if( pgList.Count > 0 )
            {
                obj.transform.localPosition += pgList[pgList.Count - 1].postion + new Vector3( 50, 0, 0 );
            }
        }
        MJPUIConf.Set( dir, MJPUIType.PENG, MJPUIConf.GetInit( dir, MJPUIType.PENG ) );
        MJPUIConf.Set( dir, MJPUIType.GANG, MJPUIConf.GetInit( dir, MJPUIType.GANG ) );
        MJPUIConf.Set( dir, MJPUIType.SHOU, MJPUIConf.GetInit( dir, MJPUIType.SHOU ) );
    }

    /// <summary>
    /// 在指定的桌面上创建牌对象
    /// </summary>
    /// <param name="info"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static GameObject DrawInPanel( MJPUIInfo info, Transform parent )
    {
        Orientation o = MJPUI.TurnSite( info.own );
        MJPUIPreName preName = MJPUIPreName.PAI_COUNT_SHOU;
        // Meld tiles use the PG prefab; every other type uses the hand prefab.
        if( info.type == MJPUIType.PENG || info.type == MJPUIType.GANG )
        {
            preName = MJPUIPreName.PAI_COUNT_PG;
        }

        GameObject tmp = MJPUI.Instance.GetPrefab( preName );
        GameObject obj = UnityEngine.Object.Instantiate( tmp ) as GameObject;
        obj.transform.parent = parent;
        obj.transform.localPosition = info.postion;

        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.spriteName = MJPUI.Instance.GetSpriteName( info );
        // Draw order comes from the z position: for example z 0.05 gives depth 50.
        sprite.depth = (int)( info.postion.z * 1000 );
        // MakePixelPerfect is followed by SetDimensions, so the final size is the config size for
        // this orientation and type.
        sprite.MakePixelPerfect();
        MJPUIConf conf = MJPUIConf.Get( o, info.type );
        sprite.SetDimensions( (int)conf.size.x, (int)conf.size.y );

        // Names the object by tile type and value.
        obj.name = info.value.MjType + "_" + info.value.MjValue;
        return obj;
    }

    /// <summary>
    /// 清理现有的牌
    /// </summary>
    public static void Clear()
    {
        MJPUI.Instance.Clear();
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState( MJPUIOPState state )
    {
        MJPUIOp.SetState( state );
    }

    /// <summary>
    /// 根据玩家的数据重绘牌局
    /// </summary>
    /// <param name="direct"></param>
    public static void DrawUpdate( SitDirection direct )
    {
        Log( LogTag.DRAW, "Start", FileLog.FromInfo );
        Orientation dir = MJPUI.TurnSite( direct );
        // All four rows for this seat are cleared and rebuilt from the player's data, then only
        // this seat's orientation is redrawn.
        MajiangFu pai = GamingData.CardPlayers[(int)direct].pai;
        //碰牌
        List<MJPUIInfo> pgList = MJPUI.Instance.Data.Get( direct, MJPUIType.PENG );
        pgList.Clear();
        foreach( MajiangPengGang pg in pai.pengGangList )
        {
            // The source of the meld is turned from the stored PaiFromWhere through TurnSite
            // before the marked index is chosen.
            SitDirection comeFrom = MJPUI.TurnSite( pg.PaiFromWhere );
            int backIndex = GetBackIndex( direct, comeFrom, false );
            int gangBackIndex = GetBackIndex( direct, comeFrom, true );
            // Four passes per meld: a peng breaks out at i == 3 and gets three tiles, and any
            // other type gets four GANG tiles.
            for( int i = 0 ; i < 4 ; i++ )
            {
                MJPUIInfo info = new MJPUIInfo();
                info.own = direct;
                info.from = direct;
                if( pg.Type == PengGangType.peng )
                {
                    info.type = MJPUIType.PENG;
                    if( i == 3 )
                    {
                        break;
                    }
                    if( i == backIndex )
                    {
                        info.from = comeFrom;
                    }
                }
                else
                {
                    info.type = MJPUIType.GANG;
                    if( i == gangBackIndex )
                    {
                        info.from = comeFrom;
                    }
                    // The concealed kong's third tile gets the same next-seat from value as in
                    // Gang.
                    if( pg.Type == PengGangType.anGang && i == 2 )
                    {
                        info.from = (SitDirection)( ( (int)direct + 1 ) % 4 );
                    }
                }
                info.value = pg.Pai;
                // A meld with no tile value is drawn as backs.
                if( info.value == null )
                {
                    info.value = new MaJiangPai( MaJiangPaiTypes.Back, MaJiangPaiValues.BACK );
                }

                MJPUI.Instance.Add( info );
            }
        }
        //手牌
        List<MJPUIInfo> shouList = MJPUI.Instance.Data.Get( direct, MJPUIType.SHOU );
        shouList.Clear();
        foreach( MaJiangPai mj in pai.shouzhong.MjList )
        {
            MJPUIInfo info = new MJPUIInfo();
            info.type = MJPUIType.SHOU;
            info.own = direct;
            info.value = mj;
            // Hand tiles are hidden for other seats, and also when the value is null or already a
            // Back tile.
            if( dir != Orientation.Self || info.value == null || info.value.MjType == MaJiangPaiTypes.Back )
            {
                info.value = new MaJiangPai( MaJiangPaiTypes.Back, MaJiangPaiValues.BACK );
            }
            // When HuUtil.hasHu is set, the local hand and drawn tile are grayed.
            if( dir == Orientation.Self && HuUtil.hasHu )
            {
                info.isGray = true;
            }
            MJPUI.Instance.Add( info );
        }
        //摸牌
        List<MJPUIInfo> moList = MJPUI.Instance.Data.Get( direct, MJPUIType.MO );
        moList.Clear();
        if( pai.mopai != null )
        {
            MJPUIInfo info = new MJPUIInfo();
            info.type = MJPUIType.MO;
            info.own = direct;
            info.value = pai.mopai;
            // Unlike the hand, the drawn tile is turned into a back only for other seats or a null
            // value, not for a Back-typed value.
            if( dir != Orientation.Self || info.value == null )
            {
                info.value = new MaJiangPai( MaJiangPaiTypes.Back, MaJiangPaiValues.BACK );
            }
            if( dir == Orientation.Self && HuUtil.hasHu )
            {
                info.isGray = true;
            }
            MJPUI.Instance.Add( info );
        }
        //打牌
        List<MJPUIInfo> daList = MJPUI.Instance.Data.Get( direct, MJPUIType.DA );
        daList.Clear();
        foreach( MaJiangPai dachu in pai.dachu.MjList )
        {
            MJPUIInfo info = new MJPUIInfo();
            info.type = MJPUIType.DA;
            info.own = direct;
            info.value = dachu;
            if( info.value == null )
            {
                info.value = new MaJiangPai( MaJiangPaiTypes.Back, MaJiangPaiValues.BACK );
            }
            MJPUI.Instance.Add( info );
        }
        //UI更新
        MJPUI.Instance.Update( new Orientation[] { dir } );
        MJPUIPanel.Instance.UpdatePanel();
        Log( LogTag.DRAW, "END", FileLog.FromInfo );
    }

    /// <summary>
    /// 显示时 得到绘制的index
    /// </summary>
    /// <param name="direct"></param>
    /// <param name="from"></param>
    /// <param name="isGang"></param>
    /// <returns></returns>
    private static int GetBackIndex( SitDirection direct, SitDirection from, bool isGang )
    {
        // Returns the tile slot that marks where a meld tile came from. With direct 1: from 0
        // gives 0, from 3 gives 1, from 2 gives 2 (3 for a kong), and from 1 keeps 4. The value 4
        // is outside the loop indexes of Peng, Gang and DrawUpdate, so no tile is marked.
        int backIndex = 4;
        // Adding 4 keeps the sum positive before % 4, so seat 0 minus 1 gives 3.
        if( ( ( (int)direct + 4 - 1 ) % 4 == (int)from ) )
        {
            backIndex = 0;
        }

        if( ( (int)direct + 4 + 2 ) % 4 == (int)from )
        {
            backIndex = 1;
        }

        if( ( (int)direct + 4 + 1 ) % 4 == (int)from )
        {
            backIndex = 2;
        }
        // In a four-tile kong the slot after the middle moves to the end, slot 3.
        if( isGang && backIndex == 2 )
        {
            backIndex = 3;
        }
        return backIndex;
    }

    /// <summary>
    /// 从摸牌放入手牌
    /// </summary>
    /// <param name="site"></param>
    /// <returns></returns>
    private static MJPUIInfo MoToShou( SitDirection site )
    {
        List<MJPUIInfo> moList = MJPUI.Instance.Data.Get( site, MJPUIType.MO );
        MJPUIInfo info = new MJPUIInfo();
        // With no drawn tile, a blank info is returned; Da then passes it on as shouMo with no
        // value or object.
        if( moList.Count > 0 )
        {
            info.type = MJPUIType.SHOU;
            info.own = site;
            info.value = new MaJiangPai( moList[0].value.MjType, moList[0].value.MjValue );
            info.isGray = moList[0].isGray;
            MJPUI.Instance.Add( info );
            // Draw creates the object for the new hand info, which is then placed where the drawn
            // tile sat before the old object is destroyed and the MO list cleared.
            MJPUI.Instance.Draw( info );
            info.obj.transform.localPosition = moList[0].obj.transform.localPosition;
            UnityEngine.Object.Destroy( moList[0].obj );
            moList.Clear();
        }
        return info;
    }

    private static void Log( LogTag tag, string log, string from )
    {
        // Each call writes the tagged message at level D and then a full dump of MJPUI data at
        // level I, so each START or END makes two entries.
        FileLog.Log( LogFileName, FileLog.Level.D, tag.ToString(), log, from );
        FileLog.Log( LogFileName, FileLog.Level.I, LogTag.DATA.ToString(), MJPUI.Instance.Data.ToString(), FileLog.FromInfo );
    }
}
