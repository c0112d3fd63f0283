/// <summary>
/// Companion attacks; the value indexes PlayerWeapon's cost and attackSpeed.
/// </summary>
public enum AttackAction
{
    Attack,
    MoveAttack,
    JumpAttack,
    JumpJump,
    Spell
}
