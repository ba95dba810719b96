/*
 * Reward status codes: the condition is met, or the reward's time is over.
 */
public enum AttributeStatus
{
    Completed = 1,
    BeThePast = 3
}
