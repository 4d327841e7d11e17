/*
 * Defines the hero's state names and the trigger names that request changes between them;
 * HeroTrigger.None stands for no trigger.
 */
namespace Prototype
{
    public enum HeroState
    {
        Hover, 
        Jab,
        Cross,
        KickFront,
        DashForward,
        DashBack,
        Hurt,
        Die,
        Plant,
        Harvest,
        Sprint
    }


    public enum HeroTrigger
    {
        None,
        Attack,
        Relax,
        DashForward,
        DashBack,
        Hurt,
        Die,
        Plant,
        Harvest,
        Sprint
    }
}
