/*
 * Declares two card enums: card kinds and card processing stages.
 */
using UnityEngine;

public enum CardType_enum
{
    Event_Card,
    Action_Card
};

public enum CardProcessLevel
{
    EventCards,
    ActionCards
}
