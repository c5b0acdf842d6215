using Ixvovik;
public class BotAgent : AIBehaviorAgent { }
public class BotAgent_Fly : AIBehaviorAgent { }
public class MeleeAgent : AIBehaviorAgent { }
public class BossAgent : AIBehaviorAgent { }
public class BossAgent_Ball : BossAgent { }
public class AIBoss_Worm : BossAgent { }
public class AIBoss_Eye : BossAgent { }
