/*
 * Declares the game's shared enumerations. Inside the namespace are options for animation
 * direction, enable and disable conditions and UI triggers. At global scope are the state sets for
 * cards, menus, camera, turns, players, dialogs and auction houses. Members count up from zero in
 * declared order unless a value is given explicitly. In the upgrade dialog, auction house levels
 * are compared by order and cast to int to index cost tables.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        /// <summary>
        /// The sign carries the direction: -1 reverse, 0 toggle, 1 forward.
        /// </summary>
        Reverse = -1,
        Toggle,
        Forward,
    }

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
    }

    public enum DisableCondition
    {
        /// <summary>
        /// Same sign pattern as Direction: -1 disables after reverse play, 0 never disables, 1
        /// disables after forward play.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward,
    }

    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }

}

public enum CardLevel
{
    Level0,
    Level1,
    Level2
}

public enum CheckBoxNewGame
{
    IsPlayer,
    IsComputer,
    IsDisabled
}

public enum CameraState
{
    None,
    MovingToTarget,
    FollowingTarget,
    Free
}

public enum GameState
{
    IsOnStartup,
    IsOnMenu,
    IsOnPlaying
}

public enum IntroMode
{
    NewGame,
    RestoreGame
}

public enum MainMenuState
{
    IsNew,
    IsInGame
}

public enum NavigatorState
{
    IsStill,
    IsTravelling,
}

public enum PlayerController
{
    AI,
    Human
}

public enum SaveLoadState
{
    Save,
    Load,
}

public enum SpinnerState
{
    IsStill,
    IsSpinning,
}

public enum TurnState
{
    /// <summary>
    /// Turn phases take ordinals 0 (Start) to 10 (Final) in declared order.
    /// </summary>
    Start,
    PreRoll,
    OnRoll,
    PostRoll,
    PreMove,
    OnMove,
    PostMove,
    PreSpace,
    OnSpace,
    PostSpace,
    Final
}

public enum PlayerState
{
    IsActive,
    IsActiveModifier,
    IsActiveIdle,
    IsWaiting,
    IsRemoved,
    IsDisabled
}

public enum JukeBoxState
{
    IsIdle,
    IsPlaying
}

public enum UpgradeDialogState
{
    UpgradeMultiple,
    UpgradeSingle,
    UpgradeComplete
}

public enum AuctionHouseLevel
{
    /// <summary>
    /// None is -1 so that (int)Level + 1 maps an unpurchased house to cost index 0. Level1 to
    /// Level3 then take 0 to 2, e.g. Level2 + 1 indexes cost 2.
    /// </summary>
    None       = -1,
    Level1,
    Level2,
    Level3
}

public enum AuctionSpaceCase
{
    IsAvailable,
    IsOwn,
    IsStay
}

public enum AI_ScoreState
{
    AI_Purchase,
    AI_Upgrade,
    AI_Entrance
}

public enum AI_Sell_State
{
    AI_SellUpgrades,
    AI_SellEntrances,
    AI_SellHouses
}

public enum MainMenuPage
{
    Menu,
    NewGame,
    Credits,
    ChanceCards
}
