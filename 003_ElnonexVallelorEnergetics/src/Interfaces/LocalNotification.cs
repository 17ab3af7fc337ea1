using System;

namespace Elnonex.Vallelor.Energetics.Interfaces
{
    /// <summary>
    /// Local notification.
    /// </summary>
    public class LocalNotification
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets the notify time.
        /// </summary>
        /// <value>The notify time.</value>
        public DateTime NotifyTime { get; set; }
    }
}
