/*
 * Evaluates a formula by recursive descent over its text with the spaces removed. Evaluate loads
 * the arguments into a name table and resets the cursor. Sum reads + and -, Product reads * and /,
 * and Factor reads negation, brackets, numbers, argument names and rounding, so * and / bind
 * tighter and operators of one level go left to right. The cursor and the table are fields, so one
 * instance evaluates one formula at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     A price or time formula of the game's data: numbers, named arguments, + - * /, brackets and round.
    /// </summary>
    [Serializable]
    public class Expression
    {
        /// <summary>A named argument of a formula</summary>
        public struct Arg
        {
            public readonly string Name;
            public readonly int Value;

            public Arg(string _name, int _value)
            {
                Name = _name;
                Value = _value;
            }
        }

        [SerializeField]
        private string formula;

        private string text;
        private int at;
        private Dictionary<string, float> values;

        public Expression(string _formula)
        {
            formula = _formula;
        }

        public string Formula
        {
            set { formula = value; }
        }

        public float Evaluate(params Arg[] _args)
        {
            values = new Dictionary<string, float>();
            foreach (var _arg in _args)
            {
                // Integer argument values are kept as floats; a repeated name keeps its last
                // value.
                values[_arg.Name] = _arg.Value;
            }
            text = formula.Replace(" ", "");
            at = 0;
            return Sum();
        }

        private float Sum()
        {
            float _value = Product();
            while (at < text.Length && (text[at] == '+' || text[at] == '-'))
            {
                // Left to right: "10-2-3" gives 10-2=8, then 8-3=5.
                _value = text[at++] == '+' ? _value + Product() : _value - Product();
            }
            return _value;
        }

        private float Product()
        {
            float _value = Factor();
            while (at < text.Length && (text[at] == '*' || text[at] == '/'))
            {
                // Product runs inside Sum, so "2+3*4" reads 3*4=12 first and gives 14.
                _value = text[at++] == '*' ? _value * Factor() : _value / Factor();
            }
            return _value;
        }

        private float Factor()
        {
            if (text[at] == '-')
            {
                at++;
                // The minus applies to the next factor only, so "-2*3" is (-2)*3.
                return -Factor();
            }
            if (text[at] == '(')
            {
                at++;
                float _inner = Sum();
                // Steps over the closing bracket without checking it.
                at++;
                return _inner;
            }
            int _start = at;
            if (char.IsDigit(text[at]) || text[at] == '.')
            {
                while (at < text.Length && (char.IsDigit(text[at]) || text[at] == '.'))
                {
                    at++;
                }
                // The invariant culture makes "1.5" parse with a dot in any locale.
                return float.Parse(text.Substring(_start, at - _start), CultureInfo.InvariantCulture);
            }
            while (at < text.Length && char.IsLetter(text[at]))
            {
                at++;
            }
            var _name = text.Substring(_start, at - _start);
            if (at < text.Length && text[at] == '(')
            {
                // Any name followed by a bracket rounds the bracketed value; Mathf.Round rounds
                // halves to even, so round(2.5) is 2 and round(3.5) is 4.
                return Mathf.Round(Factor());
            }
            // A name that is not among the arguments throws KeyNotFoundException.
            return values[_name];
        }
    }
}
