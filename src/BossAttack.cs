/// <summary>
/// One boss attack: the pooled projectile, its damage and the waits around it.
/// </summary>
public struct BossAttack
{
    public int projectileInPoolIndex;
    public int damage;
    public float preAttackTime;
    public float postAttackTime;
}
