public class FlyBotScript : BotScript {
    public FlyBotScript() {
    }
}
