using System;

namespace IgawDisplayAd.Common
{
	/// <summary>
	/// Error result.
	/// </summary>
	public class ErrorResult: System.EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IgawDisplayAd.Common.ErrorResult"/> class.
		/// </summary>
		public ErrorResult ()
		{
		}

		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		/// <value>The error message.</value>
		public string errorMessage {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the error code.
		/// </summary>
		/// <value>The error code.</value>
		public int errorCode {
			get;
			set;
		}
	}
}
