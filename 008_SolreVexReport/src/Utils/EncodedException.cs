/*
 * Carries a numeric error code together with a human-readable message. The message is either given
 * directly or looked up in the application's WPF resources under a key built from the code.
 * Optional source name, line and column hold a position for errors tied to a location. The static
 * helpers do the resource lookups, so every use needs a running Application.Current.
 */
using System;
using System.Windows;

namespace SolreVex.Report.Utils
{
    internal class EncodedException : Exception
    {
        public int ErrCode { get; private set; }
        public string DecodedMessage { get; private set; }
        public string SourceName { get; private set; }
        public int? LineNumber { get; private set; }
        public int? ColumnNumber { get; private set; }

        public EncodedException(int errcode)
        {
            ErrCode = errcode;
            // The base Exception message is left at its default here; the readable text lives only
            // in DecodedMessage.
            DecodedMessage = DecodeMessage(ErrCode);
        }

        public EncodedException(int errcode, Exception innerException) : base("", innerException)
        {
            ErrCode = errcode;
            DecodedMessage = DecodeMessage(ErrCode);
        }

        public EncodedException(int errcode, string msg) : base(msg)
        {
            ErrCode = errcode;
            DecodedMessage = msg;
        }

        public EncodedException (int errcode, string msg, Exception innerException) : base(msg, innerException)
        {
            ErrCode = errcode;
            DecodedMessage = msg;
        }

        /// <summary>
        /// Line and column are plain ints here, so only this constructor fills the nullable
        /// position properties; the others leave them null.
        /// </summary>
        public EncodedException(int errCode, string decodedMessage, int lineNumber, int columnNumber, string sourceName = null, Exception innerException = null) : base("", innerException)
        {
            this.ErrCode = errCode;
            this.DecodedMessage = decodedMessage;
            this.SourceName = sourceName;
            this.LineNumber = lineNumber;
            this.ColumnNumber = columnNumber;
        }

        /// <summary>
        /// The key is Constants.errorMessageBase followed by the code. The resource text is used as
        /// a format string with values filled into its placeholders. If the text has placeholders
        /// that values does not fill, the raw text is returned unformatted. If no resource is
        /// found, TryFindResource gives null, string.Format throws, and the generic
        /// "ErrorMessageUndefinedCode" text is returned.
        /// </summary>
        public static string DecodeMessage(int errCode, params string[] values)
        {
            string resourceName = string.Format("{0}{1}", Constants.errorMessageBase, errCode);
            try
            {
                return string.Format(Application.Current.TryFindResource(resourceName) as string, values);
            }
            catch(System.FormatException)
            {
                // 에러 메시지는 찾았으나 포맷 일치에 문제 있
                return Application.Current.TryFindResource(resourceName) as string;
            }
            catch
            {
                // 에러 메시지를 찾지 못했음.
                return Application.Current.TryFindResource("ErrorMessageUndefinedCode") as string;
            }
        }

        /// <summary>
        /// Integer division groups codes by thousands, so 2105 and 2999 both read the title keyed
        /// by Constants.errorTitleBase followed by 2. A missing key yields null rather than the
        /// fallback, because TryFindResource does not throw.
        /// </summary>
        public static string GetExceptionMessageTitle(int errCode)
        {
            var digitRemovedZero = errCode / 1000;
            string resourceName = string.Format("{0}{1}", Constants.errorTitleBase, digitRemovedZero);
            try
            {
                return Application.Current.TryFindResource(resourceName) as string;
            }
            catch
            {
                return Application.Current.TryFindResource("SystemUnknown") as string;
            }
        }
    }    
}
