/// <summary>
/// Enemy faction, 0 to 4 (rolled with Random.Range(0, 5)). Indexes bossesForRandom and the enemy
/// event pools.
/// </summary>
public enum EnemiesType {Bandits, Police, Swarm, PsiAnomaly, Robots}
