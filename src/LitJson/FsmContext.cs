/*
 * Groups a Lexer with state-machine fields: return flag, next state and state stack.
 */
using System;

namespace LitJson
{
	internal class FsmContext
	{
		public Boolean Return;
		public int NextState;
		public Lexer L;
		public int StateStack;
	}
}
