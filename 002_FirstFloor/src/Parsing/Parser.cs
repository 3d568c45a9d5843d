using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Parsing
{
    internal abstract class Parser<TResult>
    {
        public abstract TResult Parse();

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected UCi05Q8C9Q9orq1iiI.Ucst6EWo1sqpGWJhTF LA(int offset)
        {
            return lexer.ps8SgMhyHH(offset);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Consume()
        {
            lexer.EmnSTwSCcU();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool IsTokenType(params int[] tokenTypes)
        {
            // A null or empty list matches nothing. Only LA(1) is examined and nothing is
            // consumed.
            if (tokenTypes == null)
            {
                return false;
            }
            UCi05Q8C9Q9orq1iiI.Ucst6EWo1sqpGWJhTF t = LA(1);
            for (int i = 0; i < tokenTypes.Length; i++)
            {
                if (t.tWLSbiPdyK() == tokenTypes[i])
                {
                    return true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Match(int tokenType)
        {
            // Nothing is consumed when the type differs.
            if (LA(1).tWLSbiPdyK() != tokenType)
            {
                throw new jNxVJdul1Mptbqplck.AItrlU12QADb3oN6Vy(UpGWnVdv4rq4AKcdGL.PBttGmQRvKJdOv0cU4.WaGfqQP6ks(1702));
            }
            Consume();
        }

        /// <summary>
        /// Accepts and consumes any token whose type is not tokenType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void MatchNot(int tokenType)
        {
            if (LA(1).tWLSbiPdyK() == tokenType)
            {
                throw new jNxVJdul1Mptbqplck.AItrlU12QADb3oN6Vy(UpGWnVdv4rq4AKcdGL.PBttGmQRvKJdOv0cU4.WaGfqQP6ks(1734));
            }
            Consume();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void MatchRange(int[] tokenTypes, int min, int max)
        {
            int i = 0;
            // A null tokenTypes matches nothing, so the count stays 0 and passes only when min is at most 0.
            while (IsTokenType(tokenTypes))
            {
                Consume();
                i++;
            }
            // Tokens are already consumed when this check fails. Both bounds are inclusive: with
            // min=1 and max=3, four matching tokens are all consumed and then it throws; zero matches
            // also throw.
            if (i < min || i > max)
            {
                throw new jNxVJdul1Mptbqplck.AItrlU12QADb3oN6Vy(UpGWnVdv4rq4AKcdGL.PBttGmQRvKJdOv0cU4.WaGfqQP6ks(1766));
            }
        }

        private UX6tSE2wHgYCD65FLP.XHWYT4yLpnBnQd0teT lexer;
    }
}
