/*
 * Five states in this namespace, declared from CALM through DEATH.
 */
namespace StateStuff {
    public enum State
    {
        CALM, ALERTED, ENRAGED, FURIOUS, DEATH
    }
}
