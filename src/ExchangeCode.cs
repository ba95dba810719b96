/*
 * What a gift code exchange came to before its result is shown: no error (the server's answer
 * decides), a malformed code typed, or no network.
 */
public enum ExchangeCode
{
    Exchange_Null,
    Exchange_Input,
    Exchange_Network
}
