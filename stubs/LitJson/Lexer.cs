// Stand-in for LitJson's Lexer, which src/LitJson/FsmContext.cs names; the LitJson package keeps
// its own Lexer internal.
namespace LitJson
{
    public class Lexer
    {
    }
}
