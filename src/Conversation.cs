/*
 * Holds dialogue data that can be deserialized. A Conversation is keyed by phase and time and owns
 * an ordered list of sections, and each section carries a character, text, a top-placement flag
 * and an audio file name.
 */
using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
    [Serializable]
    public class Conversation : IPostDeserialize
    {
        public int Phase { get; set; }
        public int Time { get; set; }
        public List<ConversationSection> ConversationSections { get; set; }

        public void PostDeserialize()
        {
            // Once this has run, callers can iterate ConversationSections without checking for
            // null, even when the serialized data had no list.
            if (ConversationSections == null)
            {
                ConversationSections = new List<ConversationSection>();
            }
        }
    }

    [Serializable]
    public class ConversationSection
    {
        public ConversationSection() { }

        public ConversationSection(ConversationSection other)
        {
            Character = other.Character;
            Text = other.Text;
            Top = other.Top;

        }

        public ConversationImageCharacter Character { get; set; }
        public string Text { get; set; }
        public bool Top { get; set; }
        public string AudioFileName { get; set; }
    }
}
