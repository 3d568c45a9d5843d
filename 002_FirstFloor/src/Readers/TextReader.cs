/*
 * Holds the input string with a read position and a mark, giving RuleParser one-character
 * lookahead, single-step advance and extraction of the text between the mark and the current
 * position.
 */
using System;

namespace Readers
{
    internal partial class TextReader
    {
        object text;
        int position;
        int markPosition;

        public TextReader(string value)
        {
            Trace();
            MqMODXPfSrii9vjKQ75(this);
            if(value == null)
                throw new System.ArgumentNullException("Value cannot be null.");
            text = value;
        }

        public char PeekAt(int offset)
        {
            int index;
            // Offsets count from 1: at position 2, offset 1 reads index 2 and offset 2 reads index
            // 3; reading at or beyond the end yields char.MaxValue instead of throwing.
            if((index = position + offset - 1) < GetLength(text))
                return CharAt(text, index);
            else
                return char.MaxValue;
        }

        public void Mark()
        {
            markPosition = position;
        }

        public string Extract()
        {
            // A mark at or after the current position yields an empty string rather than a
            // substring with a negative length.
            if(markPosition < position)
            {
                return (string)Substring(text, markPosition, position - markPosition);
            }
            else
                return System.String.Empty;
        }

        public void Move()
        {
            position++;
        }

        internal static void Trace()
        {
            Tracer.GL4TPkEzu0DFh();
        }

        internal static bool IsTrue()
        {
            return true;
        }

        internal static bool IsFalse()
        {
            return false;
        }

        internal static int GetLength(object value)
        {
            return ((string)value).Length;
        }

        internal static char CharAt(object value, int index)
        {
            return ((string)value)[index];
        }

        internal static object Substring(object value, int start, int length)
        {
            return ((string)value).Substring(start, length);
        }
    }
}
