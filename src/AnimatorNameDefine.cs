/// <summary>
/// Full-path Animator state names, written as layer, then any sub-state machine, then state, and
/// compared through AnimatorStateInfo.IsName by AnimatorStateCallBack and CharacterShowManager;
/// each must match the controller's names exactly, e.g. the fly states sit inside a "fly" sub-state
/// machine.
/// </summary>
public class AnimatorNameDefine
{
    public static readonly string IdleState = "BaseLayer.idle";

    public static readonly string RunState = "BaseLayer.run";

    public static readonly string ShowState = "BaseLayer.show";

    public static readonly string RollState = "BaseLayer.roll";

    public static readonly string QuickRollState = "BaseLayer.quickRoll";

    public static readonly string FlyState = "BaseLayer.fly.fly";

    public static readonly string PreFlyState = "BaseLayer.fly.preFly";

    public static readonly string LastFlyState = "BaseLayer.fly.lastFly";

    public static readonly string JumpState = "BaseLayer.jump";

    public static readonly string JumpDownState = "BaseLayer.jumpDown";

    public static readonly string JumpLandState = "BaseLayer.jumpLand";

    public static readonly string DeadState = "BaseLayer.dead";

    public static readonly string FallDownState = "BaseLayer.fallDown";

    public static readonly string UpgradeToIdle = "BaseLayer.upgrade.upgradeToIdle";

    public static readonly string PropUpgrade = "BaseLayer.propUpgrade";
}
