/*
 * Bot that keeps all BotScript behaviour unchanged.
 */
using UnityEngine;

public class FlyBotScript : BotScript {
}
