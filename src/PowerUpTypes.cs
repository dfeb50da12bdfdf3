// None also stands for coin doubling (see PlayerPowerUpListener.activatePowerUp).
public enum PowerUpTypes { CoinMagnet, Invincibility, SpeedIncrease, SpeedUpStateOnly, SpeedUpValueOnly, None }
