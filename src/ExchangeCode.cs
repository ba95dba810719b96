/*
 * The state of a gift code exchange: nothing typed, a code typed, waiting on the server.
 */
public enum ExchangeCode
{
    Exchange_Null,
    Exchange_Input,
    Exchange_Network
}
