/*
 * Provides the character-level building blocks for rule parsers. A subclass supplies Parse and
 * ComputeCurrent, and its rule methods call these helpers over a TextReader built from the input
 * string. Every matcher reads the current character through PeekChar(1) and moves forward only
 * through Commit, so a successful Expect or Consume call leaves the reader just past what it
 * matched. Expect methods throw ParseException on a mismatch, while ConsumeRepeated methods match
 * greedily and then check the count. Mark and TakeText bracket a consumed span to return it as
 * text, and a stack of limits can temporarily replace ComputeCurrent.
 */
using System;
using System.Collections.Generic;

namespace Parsing
{
    internal abstract partial class RuleParser
    {
        /// <summary>
        /// Passing this as max to a ConsumeRepeated method leaves the count effectively unbounded,
        /// since no int count can exceed it.
        /// </summary>
        public const int UnboundedLimit = int.MaxValue;

        object reader;
        /// <summary>
        /// Holds the limits added by PushMark; while any are present, CurrentLimit reports the top
        /// one instead of calling ComputeCurrent.
        /// </summary>
        Stack<int> marks;

        protected abstract int ComputeCurrent();
        public abstract ParsingModel.ParseResult Parse();

        protected RuleParser(string text)
        {
            ReportError();
            IRZbu0nwBdB2eBaTJcy(this);
            // TextReader rejects null text with ArgumentNullException, so a parser cannot be built
            // over null input.
            reader = new Readers.TextReader(text);
            marks = new Stack<int>();
        }

        static void EnsureInRange(int value, int min, int max)
        {
            // Both bounds are inclusive: with min 1 and max 3, counts 1, 2 and 3 pass, while 0 and
            // 4 throw.
            if(value < min || value > max)
                throw new ParseException("The value is out of range.");
        }

        /// <summary>
        /// The most recently pushed mark wins; with the stack empty, the value is recomputed by the
        /// subclass on every read.
        /// </summary>
        protected int CurrentLimit { get {
            if(0 < GetStackCount(marks))
                return marks.Peek();
            else
                return InvokeComputeCurrent(this);
        }}

        protected void PushMark(int mark)
        {
            marks.Push(mark);
        }

        protected int PopMark()
        {
            return marks.Pop();
        }

        protected char PeekChar(int offset)
        {
            return ReaderPeekChar(reader, offset);
        }

        /// <summary>
        /// Records the current position as the start of the span TakeText returns; a new Mark
        /// replaces the earlier one.
        /// </summary>
        protected void Mark()
        {
            ReaderMark(reader);
        }

        /// <summary>
        /// Returns the characters from the last Mark up to, but not including, the current
        /// position.
        /// </summary>
        protected string TakeText()
        {
            return (string)ReaderTakeText(reader);
        }

        protected void Commit()
        {
            ReaderAdvance(reader);
        }

        protected bool IsInRange(char first, char last)
        {
            // Offset 1 is the character at the current position; past the end the reader returns
            // char.MaxValue, which fails any range that does not reach that value.
            char current = PeekChar(1);
            return current >= first && current <= last;
        }

        protected bool MatchAny(char[] chars)
        {
            // A null set matches nothing, so ExpectAny throws for it and ConsumeRepeatedAny counts
            // zero.
            if(chars == null)
                return false;

            char current = PeekChar(1);
            for(int index = 0; index < chars.Length; index++)
            {
                if(current == chars[index])
                    return true;
            }
            return false;
        }

        protected void ExpectChar(char value)
        {
            if(PeekChar(1) == value)
                Commit();
            else
                throw new ParseException("Expected char is missing.");
        }

        protected void ConsumeRepeatedChar(char value, int min, int max)
        {
            int count = 0;
            // Matching is greedy and each character is committed before the count is checked, so
            // on "aaaab" with max 3, all four 'a' characters are consumed before ParseException is
            // thrown.
            while(PeekChar(1) == value)
            {
                Commit();
                count++;
            }
            CheckRange(count, min, max);
        }

        protected void ExpectString(string value)
        {
            if(value == null)
                throw new System.ArgumentNullException("value cannot be null.");

            // Each matched character is committed as it is checked, so matching "abc" against
            // input "abx" leaves the reader two characters ahead when it throws.
            for(int index = 0; index < GetLength(value); index++)
            {
                if(PeekChar(1) != CharAt(value, index))
                    throw new ParseException("The string is missing.");
                Commit();
            }
        }

        protected void ExpectAny(char[] chars)
        {
            if(MatchAny(chars))
                Commit();
            else
                throw new ParseException("There are not any of expected chars.");
        }

        protected void ConsumeRepeatedAny(char[] chars, int min, int max)
        {
            int count = 0;
            while(MatchAny(chars))
            {
                Commit();
                count++;
            }
            CheckRange(count, min, max);
        }

        protected void ExpectRange(char first, char last)
        {
            if(IsInRange(first, last))
                Commit();
            else
                throw new ParseException("There are not any of expected chars in range.");
        }

        protected void ConsumeRepeatedRange(char first, char last, int min, int max)
        {
            int count = 0;
            while(IsInRange(first, last))
            {
                Commit();
                count++;
            }
            CheckRange(count, min, max);
        }

        internal static void ReportError()
        {
            Tracer.GL4TPkEzu0DFh();
        }

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }

        /// <summary>
        /// These static helpers take object arguments and cast them, so passing an argument of
        /// another type throws InvalidCastException.
        /// </summary>
        internal static int GetStackCount(object stack)
        {
            return ((Stack<int>)stack).Count;
        }

        internal static int InvokeComputeCurrent(object parser)
        {
            return ((RuleParser)parser).ComputeCurrent();
        }

        internal static char ReaderPeekChar(object textReader, int offset)
        {
            return ((Readers.TextReader)textReader).PeekAt(offset);
        }

        internal static void ReaderMark(object textReader)
        {
            ((Readers.TextReader)textReader).Mark();
        }

        internal static object ReaderTakeText(object textReader)
        {
            return ((Readers.TextReader)textReader).Extract();
        }

        internal static void ReaderAdvance(object textReader)
        {
            ((Readers.TextReader)textReader).Move();
        }

        internal static void CheckRange(int value, int min, int max)
        {
            EnsureInRange(value, min, max);
        }

        internal static char CharAt(object text, int index)
        {
            return ((string)text)[index];
        }

        internal static int GetLength(object text)
        {
            return ((string)text).Length;
        }
    }
}
